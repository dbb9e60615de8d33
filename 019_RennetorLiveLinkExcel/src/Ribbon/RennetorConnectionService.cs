using Rennetor.LiveLink.Excel.Core;
using System.Windows.Forms;
using VelteLix.Engine;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using COM = Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Has the necessary methods which are needed to check, if a Rennetor server is possibly running.
    /// </summary>
    public class RennetorConnectionService : RennetorConnectionServiceCore, IRennetorConnectionService, System.IDisposable
    {
        #region Private fields

        private readonly         IExcelAddinGlobals                         _Globals;
        private readonly         ILiveLinkRibbon                            _Ribbon;
        private          ILocalisationResolver                              _Localisation;
        private readonly         IDialogService                             _Dialog;
        public ILocalisationResolver Localisation
        {
            get { return _Localisation; }
            // A null value is ignored, so a resolver that has already been set cannot be cleared
            // through this setter.
            set {
                if (value != null)
                {
                    _Localisation = value;}
            }
        }
        #endregion

        #region Public properties

        public IModelUtil ModelUtil
        {
            get; set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a RennetorConnectionService with a localisation resolver and a model util.
        /// </summary>
        public RennetorConnectionService(IExcelAddinGlobals globals, ILiveLinkRibbon ribbon, ILocalisationResolver localisationResolver, IDialogService dialogService, IModelUtil modelUtil) 
        {
            ModelUtil     = modelUtil;
            _Globals      = globals;
            _Ribbon       = ribbon;
            _Localisation = localisationResolver;
            _Dialog       = dialogService;

        }

        /// <summary>
        /// This overload leaves the localisation resolver and ModelUtil unset. IsServerRunning then
        /// returns false until ModelUtil is assigned, and it shows no dialog until Localisation is
        /// set.
        /// </summary>
        public RennetorConnectionService(IExcelAddinGlobals globals, ILiveLinkRibbon ribbon, IDialogService dialogService)
        {
            _Globals      = globals;
            _Ribbon       = ribbon;
            _Dialog       = dialogService;

        }

        #endregion
        #region Public methods

        /// <summary>
        /// Checks if the server is running by two checks:
        /// 1.) Check if the add-in is connected and a model util is present
        /// 2.) Check if the model util is able to return the list of all model tags currently on the server.
        /// </summary>
        /// <param name="showerrordialog"> If show error dialog is true, a standard error modal is given.</param>
        /// <returns>Bool, which says if the server could be queried without an exception, 
        /// which means, if the server is still running.
        /// </returns>
        public bool IsServerRunning(bool showerrordialog) 
        {
            var serverIsRunning = false;

            // If the add-in is not connected or ModelUtil is missing, the method returns false
            // without contacting the server and without showing any dialog.
            if (_Globals.IsConnected && ModelUtil!=null)
            {
                try
                {
                    // The returned tags are not used. The call serves only as a probe that throws
                    // when the server can no longer be reached.
                    ModelUtil.Tags();              
                    serverIsRunning = true;
                }
                catch (RallaVik.CsException)
                {
                    // The error dialog needs both the flag and a resolver. Without a resolver the
                    // failure is silent, but the method still returns false.
                    if (showerrordialog && _Localisation!=null)
                    {                        
                        var message = _Localisation.Localize("The_connection_to_the_RENNETOR_Multiphysics_Server_or_RENNETOR_Server_has_been_lost");
                        _Dialog.ShowMessageBox(message,"RENNETOR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return serverIsRunning;
        }

        #endregion      
    
        /// <summary>
        /// Disposes the dialog service it was given.
        /// </summary>
        public void Dispose()
        {
            _Dialog.Dispose();
        }
    }
}
