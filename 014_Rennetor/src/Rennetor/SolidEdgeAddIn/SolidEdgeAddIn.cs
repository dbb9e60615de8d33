/*
 * Connects the RENNETOR live-link to Solid Edge as a COM add-in: on connection it stores the
 * application, sets the UI locale from Solid Edge's install data, starts the bidirectional
 * service, and builds the parameter handler and ribbon around that application. OnConnection must
 * run before the two parameter-list methods at the end, which forward to the handler it creates.
 * On disconnection the service host is closed and the COM references are released. Static
 * registration functions write the registry keys Solid Edge reads to find and auto-load the
 * add-in. An assembly-resolve hook can load the "Util" and "Communication" libraries from the
 * RENNETOR install.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using SolidEdgeFramework;

using Rennetor.SolidEdgeAddIn.Common;
using Rennetor.SolidEdgeAddIn.CADParameters;
using Rennetor.SolidEdgeAddIn.Util;
using Rennetor.CadInterface;

namespace Rennetor.SolidEdgeAddIn
{
    /// <summary>
    /// The Guid is the CLSID that RegisterFunction and UnregisterFunction write and delete under
    /// HKEY_CLASSES_ROOT\CLSID.
    /// </summary>
    [ComVisible(true), Guid("4F5E0C20-E4F0-4F40-831E-5630C9CDF0DC"), ProgId("Rennetor.SolidEdgeAddIn")]
    public class SolidEdgeAddIn : SolidEdgeFramework.ISolidEdgeAddIn, Rennetor.SolidEdgeAddIn.CADParameters.IParameterVersionHandler
    {
        /// <summary>
        /// Category IDs written as subkeys in RegisterFunction; the add-in category plus the
        /// application, part and assembly environment categories.
        /// </summary>
        private const string CATID_SolidEdgeAddIn = "{26B1D2D1-2B03-11d2-B589-080036E8B802}";
        private const string CATID_SEApplication = "{26618394-09D6-11d1-BA07-080036230602}";
        private const string CATID_SEPart = "{26618396-09D6-11d1-BA07-080036230602}";
        private const string CATID_SEAssembly = "{26618395-09D6-11d1-BA07-080036230602}";

        /// <summary>
        /// Set in OnConnection; OnDisconnection releases them and sets them to null.
        /// </summary>
        private SolidEdgeFramework.AddIn _Addin;
        private SolidEdgeFramework.Application _Application;
        private BidirectionalHandler _BidirectionalHandler;
        public SolidEdgeAddIn()
        {
            // Hooked in the constructor so the hook is in place before OnConnection touches any
            // type from "Util" or "Communication".
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        /// <summary>
        /// Returns null for every other assembly name, and for a mismatch or failure, so the
        /// runtime's normal lookup carries on.
        /// </summary>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var name = new System.Reflection.AssemblyName(args.Name).Name;
            if (name == "Util" || name == "Communication")
            {
                System.Diagnostics.Trace.WriteLine("Requesting: " + args.Name);
                try
                {
                    var remoteAssemblyName = new System.Reflection.AssemblyName(args.Name);
                    var localAssemblyname = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                    // Accepts the request only if its version equals this add-in's own version and
                    // the text after "PublicKeyToken=" in the full name equals the fixed token. A
                    // name with no PublicKeyToken makes IndexOf return -1, so Remove throws, and
                    // the catch below returns null.
                    if (!(remoteAssemblyName.Version == localAssemblyname.Version &&
                        remoteAssemblyName.FullName.Remove(0,
                                remoteAssemblyName.FullName.IndexOf("PublicKeyToken"))
                        .Trim().Replace("PublicKeyToken=", "") == "4a6a0623eb377241"))
                        return null;

                    // Loads the copy under the RENNETOR root's bin\win64 folder; if that fails,
                    // the exception is traced and null lets the default lookup continue.
                    var backupLocation = Path.Combine(BidirectionalHandler.GetRENNETORRoot().FullName, String.Format("bin\\win64\\{0}.dll", name));
                    System.Diagnostics.Trace.WriteLine(String.Format("{0} is loaded from {1}", name, backupLocation));
                    return System.Reflection.Assembly.UnsafeLoadFrom(backupLocation);
                }catch(Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                    // load from solid edge instead
                }
            }
            
            return null;
        }
        /// <summary>
        /// Exceptions are written to a file and not rethrown, so a failed connection leaves the
        /// fields after the failing step null.
        /// </summary>
        public void OnConnection(Object Application, SolidEdgeFramework.SeConnectMode ConnectMode, SolidEdgeFramework.AddIn AddInInstance)
        {
            try
            {
                _Addin = AddInInstance;
                _Application = (SolidEdgeFramework.Application)Application;

                var seInstallData = new SEInstallDataLib.SEInstallDataClass();
                // The locale is set first because the conflict message passed to
                // StartBidirectionalService on the next line is already localized.
                LocalizationHelper.SetLocale(System.Globalization.CultureInfo.GetCultureInfo(((SEInstallDataLib.ISEInstallData)seInstallData).GetLanguageID()));

                _BidirectionalHandler = new BidirectionalHandler(_Application);
                _BidirectionalHandler.StartBidirectionalService("net.pipe://pipe/com.rennetor.bidirectional.llse.53", "llse", false, LocalizationHelper.Localize("LiveLink_for_RENNETOR_detected_that_another_instance_of_the_CAD_program_could_be_running"));

                // The parameter handler is created before the ribbon and before it is handed to
                // the bidirectional handler, since both take this same instance.
                _ParameterHandler = new SEParameterHandler(_Application);
                _RibbonUI = new global::SolidEdgeAddIn.UI.RibbonUI(_Application, _Addin, _ParameterHandler);
                _BidirectionalHandler.ParameterHandler = _ParameterHandler;
                // Exposes this instance through the AddIn object, including its
                // IParameterVersionHandler methods.
                _Addin.Object = this;
                AddInInstance.GuiVersion = 2;
            }
            catch (Exception e)
            {
                DebugMsgOutputer.writeExceptionToFile(e, true);
            }
        }

        public void OnConnectToEnvironment(string EnvCatID, Object pEnvironmentDispatch, bool bFirstTime)
        { }

        public void OnDisconnection(SolidEdgeFramework.SeDisconnectMode DisconnectMode)
        {
            // The empty catch keeps a failing close, such as a null handler after a failed
            // connection, from skipping the COM releases below.
            try
            {
                _BidirectionalHandler.CloseServiceHost();
            }
            catch { }

            if (this._Addin != null)
            {
                Marshal.ReleaseComObject(this._Addin);
                this._Addin = null;
            }
            if (this._Application != null)
            {
                Marshal.ReleaseComObject(this._Application);
                this._Application = null;
            }
        }

        public global::SolidEdgeAddIn.UI.RibbonUI _RibbonUI
        {
            get;
            private set;
        }

        public SEParameterHandler _ParameterHandler
        {
            get;
            private set;
        }

        #region " Registration Code "

        /// <summary>
        /// Registers the COM class for Solid Edge: AutoConnect 1, display names under the value
        /// "409" on the class key and its Summary subkey, and the category subkeys. Any registry
        /// error is swallowed.
        /// </summary>
        [ComRegisterFunction()]
        static void RegisterFunction(Type t)
        {
            Microsoft.Win32.RegistryKey key = null;
            Microsoft.Win32.RegistryKey implCats = null;

            try
            {
                key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("CLSID\\{" + t.GUID.ToString() + "}");

                if (key != null)
                {
                    key.SetValue("AutoConnect", 1);
                    key.SetValue("409", "LiveLink for RENNETOR (5.3)");

                    implCats = key.CreateSubKey("Summary");
                    implCats.SetValue("409", "LiveLink for RENNETOR (5.3)");

                    key.CreateSubKey("Implemented Categories\\" + CATID_SolidEdgeAddIn);
                    key.CreateSubKey("Environment Categories\\" + CATID_SEApplication);
                    key.CreateSubKey("Environment Categories\\" + CATID_SEPart);
                    key.CreateSubKey("Environment Categories\\" + CATID_SEAssembly);
                }
            }
            catch
            { }
            finally
            {
                if (key != null)
                    key.Close();
                if (implCats != null)
                    implCats.Close();
            }
        }

        /// <summary>
        /// Removes the whole CLSID key tree written by RegisterFunction, swallowing errors such as
        /// the key being absent.
        /// </summary>
        [ComUnregisterFunction()]
        static void UnregisterFunction(Type t)
        {
            try
            {
                Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\{" + t.GUID.ToString() + "}");
            }
            catch { }
        }

        #endregion

        #region IDisposable Members
        private bool disposed = false;
        /// <summary>
        /// Fully releases the two COM objects when called with disposing true, unless already
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose of all managed resources.
                    if (_Addin != null)
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_Addin);

                    if (_Application != null)
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_Application);
                }
            }
            disposed = true;
        }
        #endregion

        /// <summary>
        /// Both methods forward to the handler made in OnConnection, so they need a successful
        /// connection first.
        /// </summary>
        public void SetActiveParameterListHandler(object activeParameterListHandler)
        {
            _ParameterHandler.SetActiveParameterListHandler(activeParameterListHandler);
        }

        public object GetParameterListHandler()
        {
            return _ParameterHandler.GetParameterListHandler();
        }
    }
}
