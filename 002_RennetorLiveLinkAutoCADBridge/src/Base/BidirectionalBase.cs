using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;
using Rennetor.Logging;

namespace Rennetor.Bidirectional.Base
{
    /// <summary>
    /// Base of a CAD link's request service: a CAD link answers the requests, and this class
    /// hosts it as the named-pipe service the simulation side calls, keeping the last error,
    /// details and warnings of a request for the simulation side to read. (No namespace
    /// Rennetor.BidirectionalBase may exist: code in a Rennetor.* namespace that names this class
    /// without its namespace would find that namespace instead.)
    /// </summary>
    public abstract class BidirectionalBase : IBidirectionalService
    {
        protected string _lastError = "";
        protected string _lastErrorDetails = "";
        protected string _lastWarnings = "";

        /// <summary>Number of the next temp file a link writes for an export.</summary>
        protected int _tempFileIndex;

        private ServiceHost _serviceHost;

        /// <summary>
        /// Claims the service address while the service is open. Mono's named-pipe transport
        /// serves an address twice without complaint, so the address is also claimed by a file in
        /// the temp folder that one holder alone can open (within a process) and lock (across
        /// processes).
        /// </summary>
        private FileStream _addressClaim;

        public abstract List<string> exportModel2(string assocFileName);
        public abstract List<string> exportModel3(string cadIdsFile, int needAllBodies);
        public abstract List<string> getParameterInfo(string[] inNames, ref string warning);
        public abstract int setEquations(int nEquations, string[] names, string[] values);
        public abstract string queryFeatureType(string featStr);
        public abstract string getActiveDocument(int oneWindow);
        public abstract int selectDocument(int arrayLength, string[] document);
        public abstract int openModel(string model);
        public abstract int saveModel(string filename);
        public abstract int close();
        public abstract void quit();
        public abstract void setObjectTypeFilter(int objectTypeFilterFlag);
        public abstract void setAssocFlags(int assocFlags);
        public abstract string getGeomUnit(int type);

        public string getLastError() { return _lastError; }
        public string getLastErrorDetails() { return _lastErrorDetails; }
        public string getLastWarnings() { return _lastWarnings; }

        /// <summary>
        /// Opens the named-pipe service at baseAddress/endPoint on this object. When another
        /// process (another instance of the CAD program) already serves the address, the service
        /// stays closed and duplicateInstanceMessage, if any, is shown.
        /// </summary>
        public void StartBidirectionalService(string baseAddress, string endPoint, bool exposeMetaData, string duplicateInstanceMessage)
        {
            // A named pipe is local: the host part of the address names no machine (Mono's binding
            // accepts only "localhost" there).
            Uri address = new UriBuilder(baseAddress) { Host = "localhost" }.Uri;
            ServiceHost host = new ServiceHost(this, address);
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            host.AddServiceEndpoint(typeof(IBidirectionalService), new NetNamedPipeBinding(), endPoint);
            if (exposeMetaData)
            {
                host.Description.Behaviors.Add(new ServiceMetadataBehavior());
                host.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexNamedPipeBinding(), "mex");
            }
            try
            {
                _addressClaim = ClaimAddress(address);
                host.Open();
                _serviceHost = host;
            }
            catch (AddressAlreadyInUseException)
            {
                host.Abort();
                ReleaseAddress();
                Logger.Log("The service address " + baseAddress + " is already in use");
                if (!string.IsNullOrEmpty(duplicateInstanceMessage))
                {
                    MessageBox.Show(duplicateInstanceMessage);
                }
            }
        }

        public void CloseServiceHost()
        {
            if (_serviceHost == null)
            {
                return;
            }
            try
            {
                // Mono's named-pipe listener now and then holds a close for the whole timeout.
                _serviceHost.Close(TimeSpan.FromSeconds(2));
            }
            catch (CommunicationException)
            {
                _serviceHost.Abort();
            }
            catch (TimeoutException)
            {
                _serviceHost.Abort();
            }
            _serviceHost = null;
            ReleaseAddress();
        }

        private static FileStream ClaimAddress(Uri address)
        {
            string file = Path.Combine(Path.GetTempPath(), Uri.EscapeDataString(address.AbsoluteUri) + ".claim");
            FileStream claim = null;
            try
            {
                claim = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                claim.Lock(0, 1);
                return claim;
            }
            catch (IOException e)
            {
                if (claim != null)
                    claim.Dispose();
                throw new AddressAlreadyInUseException("The service address " + address + " is already in use", e);
            }
        }

        private void ReleaseAddress()
        {
            if (_addressClaim != null)
                _addressClaim.Dispose();
            _addressClaim = null;
        }

        /// <summary>An export numbers its temp files from 0 again.</summary>
        protected void ResetTempFileGeneration()
        {
            _tempFileIndex = 0;
        }

        /// <summary>
        /// Walks up from the folder of the assembly holding this base (installed with the CAD
        /// add-ins) to the first ancestor that holds both a "plugins" and a "lib" subfolder.
        /// Returns null only when the assembly itself cannot be found.
        /// </summary>
        public static DirectoryInfo GetRENNETORRoot()
        {
            bool foundRootDir = false;
            bool foundPluginDir = false;
            bool foundLibDir = false;

            Assembly a = Assembly.GetAssembly(typeof(BidirectionalBase));

            if (a != null)
            {
                FileInfo f = new FileInfo(a.Location);

                try
                {
                    DirectoryInfo currDir = f.Directory;
                    // If no ancestor qualifies, Parent eventually becomes null and GetDirectories
                    // throws, which surfaces as the wrapped exception below rather than an endless
                    // loop.
                    while (!foundRootDir)
                    {
                        foreach (DirectoryInfo d in currDir.GetDirectories())
                        {
                            // Names are compared ordinally and case-sensitively, so "Plugins"
                            // would not count.
                            if (d.Name.CompareTo("plugins") == 0)
                            {
                                foundPluginDir = true;
                            }
                            else if (d.Name.CompareTo("lib") == 0)
                            {
                                foundLibDir = true;
                            }
                        }
                        // Both flags persist across levels, so "plugins" found in one folder and
                        // "lib" in a parent folder also satisfy the test.
                        if (foundPluginDir)
                        {
                            if (foundLibDir)
                            {
                                foundRootDir = true;
                                return currDir;
                            }
                        }
                        currDir = currDir.Parent;
                    };
                }
                catch (Exception e)
                {
                    string message = "Could not find root directory from " + a.Location;
                    throw new Exception(message, e);
                }
            }
        
            return null;
        }
    }
}
