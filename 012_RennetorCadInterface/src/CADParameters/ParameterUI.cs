/*
 * Builds and drives the parameter part of the add-in's Inventor UI. The constructor stores the
 * application, creates an InventorParameterhandler and subscribes the event handlers. The first
 * open or new document event then runs setup under a lock: it asks VersionHandler whether this
 * add-in is the highest LiveLink version. If it is, and Inventor shows the ribbon, the ribbon
 * panels are added and SelectionUI puts its buttons into them; otherwise save and close handlers
 * are detached. Document open, close and save-as events keep the handler's stored parameter lists
 * in step with the files, and the part button opens a modal dialog filled from the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Inventor;
using Rennetor.CadInterface.UserControls;
using Rennetor.CadInterface.Selections;


namespace Rennetor.CadInterface.CADParameters
{
    public partial class ParameterUI
    {
        /// <summary>
        /// Inventor session that every handler and the parameter handler work against; its main
        /// frame handle also owns the dialog.
        /// </summary>
        private Inventor.Application m_inventorApplication;
        
        
        #region Ribbon attributes
        /// <summary>
        /// Created on the first button press and reused for later presses, so one dialog instance
        /// is kept between openings.
        /// </summary>
        private ParameterSelectionDialog _ParametersDialog;
        private InventorParameterhandler _ParameterHandler;
        private Inventor.ApplicationEvents _Events;
        /// <summary>
        /// Full name of the document, captured in the before phase of a save-as and read in the
        /// after phase as the copy source.
        /// </summary>
        private string _oldActiveDocPathFileName;
        /// <summary>
        /// Set by the first open or new document event so the version check is skipped afterwards;
        /// SetState can also set it.
        /// </summary>
        private bool _IsInitialized;
        /// <summary>
        /// Starts true, so if the version check throws, the add-in behaves as the highest version.
        /// </summary>
        private bool _IsHighestLiveLinkVersion;

        private string _AddInCLSIDString;
        private object _Addin;

       
        private WindowsWrapper _WindowsWrapper;

        private ButtonDefinition _ParametersPartButtonDef;
        /// <summary>
        /// The ...16 button definitions are not used for execution here; they are handed to
        /// SelectionUI together with the two panels.
        /// </summary>
        private ButtonDefinition _ParametersPartButtonDef16;
        private ButtonDefinition _ParametersAssemblyButtonDef;
        private ButtonDefinition _ParametersAssemblyButtonDef16;
        private RibbonPanel _ParametersPartRibbonPanel;
        private RibbonPanel _ParametersAssemblyRibbonPanel;

        
        

        public RibbonPanel ParametersPartRibbonPanel
        {
            get { return _ParametersPartRibbonPanel; }
        }

        public RibbonPanel ParametersAssemblyRibbonPanel
        {
            get { return _ParametersAssemblyRibbonPanel; }
        }

        public Action OnRennetorRibbonAdded { get; set; }
        #endregion

        public bool IsHighestLiveLinkVersion
        {
            get { return _IsHighestLiveLinkVersion; }
        }


        #region picture helper
        // Utility functions  (the workhorse :)
        private stdole.IPictureDisp RibbonLoadImage(string imageName)
        {
            // Reads the image file from disk and converts it to the COM picture type that Inventor
            // ribbon buttons take; Image.FromFile throws if the file is missing or not an image.
            return PictureConverter.ImageToPictureDisp(Image.FromFile(imageName));
        }
        

        /// <summary>
        /// Derives from AxHost only to reach its protected static picture conversion helpers; the
        /// private constructor means it is never instantiated.
        /// </summary>
        internal class PictureConverter : AxHost
        {
            private PictureConverter()
                : base(string.Empty)
            { }

            // this method converts the image to the picture which is accepted by Inventor API

            public static stdole.IPictureDisp ImageToPictureDisp(Image image)
            {
                return (stdole.IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
            }

            //conversion from Icon is also possible  
            public static stdole.IPictureDisp IconToPictureDisp(Icon icon)
            {
                // Icons are turned into a bitmap first, then go through the same conversion.
                return ImageToPictureDisp(icon.ToBitmap());
            }

            // conversion back

            public static Image PictureDispToImage(stdole.IPictureDisp picture)
            {
                return AxHost.GetPictureFromIPicture(picture);
            }
        }
        #endregion


        #region IWin32Window Members
        // for our parameter dialog (to have it an owned window)
        private class WindowsWrapper : System.Windows.Forms.IWin32Window
        {
            /// <summary>
            /// Raw window handle returned unchanged, so a WinForms dialog can take the Inventor
            /// main window as its owner.
            /// </summary>
            private IntPtr _hwnd;

            public WindowsWrapper(IntPtr handle)
            {
                _hwnd = handle;
            }

            public IntPtr Handle
            {
                get { return _hwnd; }
            }
        }
        #endregion


        /// <summary>
        /// The parameter handler is created before the events are attached, because the event
        /// handlers call into _ParameterHandler.
        /// </summary>
        public ParameterUI(Inventor.Application inventorApp, string addInCLSIDString, object addin)
        {

            m_inventorApplication = inventorApp;
            _Events = m_inventorApplication.ApplicationEvents;

            _IsInitialized = false;
            _IsHighestLiveLinkVersion = true;

            _AddInCLSIDString = addInCLSIDString;
            _Addin = addin;

            _IsHighestLiveLinkVersion = true;
            // MainFrameHWND is cast to IntPtr and wrapped so ShowDialog can use the Inventor main
            // window as owner.
            _WindowsWrapper = new WindowsWrapper((IntPtr)m_inventorApplication.MainFrameHWND);

            
            _ParameterHandler = new InventorParameterhandler( m_inventorApplication);
            
            AttachEvents();
            AttachCloseEvent();
        }

        #region public methods

        public InventorParameterhandler ParameterHandler
        {
            get { return _ParameterHandler; }
        }

        /// <summary>
        /// Needs an active document. When flag is true, the list is written into the file only if
        /// it differs from the list stored under the file's name, and the document is then marked
        /// dirty so Inventor offers to save it. When flag is false, any list in the file is
        /// removed, again marking it dirty. Either way the flag becomes the stored default.
        /// </summary>
        public void SetSaveInCadFileFlag(bool flag)
        {
            if (flag)
            {
                List<string> currentInvParamList = ParameterHandler.GetParameterListFromInventorFile();
                List<string> savedInvParamList =  _ParameterHandler.RetrieveParameterList(m_inventorApplication.ActiveDocument.FullFileName);

                if (!_ParameterHandler.ParameterListEquals(savedInvParamList, currentInvParamList))
                {
                    _ParameterHandler.SaveParameterListInInventorFile();
                    m_inventorApplication.ActiveDocument.Dirty = true;
                }

            }
            else
            {
                // A count of zero means nothing is stored, so the document is left unmodified.
                if (_ParameterHandler.GetParameterListFromInventorFile().Count != 0)
                {
                    _ParameterHandler.RemoveParameterListFromInventorFile();
                    m_inventorApplication.ActiveDocument.Dirty = true;
                }
            }
  
           
            // persist default setting for new documents
            Properties.Settings.Default.SaveParameterListInInvFile = flag;
            // Save writes the changed user setting to disk so it survives a restart.
            Properties.Settings.Default.Save();
        }

        #endregion

        #region Ribbon


        /// <summary>
        /// Both buttons are disabled while the modal dialog runs, so a second press cannot open it
        /// again. They are re-enabled afterwards even when setup throws, because exceptions are
        /// caught and dropped.
        /// </summary>
        void parametersPartButtonDef_OnExecute(Inventor.NameValueMap context)
        {
            _ParametersPartButtonDef.Enabled = false;
            _ParametersAssemblyButtonDef.Enabled = false;

            try
            {
                if (_ParametersDialog == null)
                {
                    _ParametersDialog = new ParameterSelectionDialog(this);
                }

                
                // The checkbox shows the default stored by SetSaveInCadFileFlag.
                _ParametersDialog.SetSaveCheckBox(Properties.Settings.Default.SaveParameterListInInvFile);

                // Rows from a previous opening are cleared before the handler refills the grid.
                _ParametersDialog.ParamTreeDataGridView.ClearDataList();
                _ParameterHandler.PopulateTable(_ParametersDialog.ParamTreeDataGridView);

                // this owns it to the inventor main window. So we keep monitoring the application

                _ParametersDialog.ShowDialog(_WindowsWrapper);

            }
            catch (Exception)
            {
            }

            _ParametersPartButtonDef.Enabled = true;
            _ParametersAssemblyButtonDef.Enabled = true;
        }

        #endregion


        #region Events

        // Event when document opens to update parameters in that document. 
        void OnOpenDocumentLoadParameterList(Inventor.Document doc, string FullDocumentName,
                                             EventTimingEnum BeforeOrAfter,
                                             NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // The stored list is read only in the after phase, once the document is loaded.
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                _ParameterHandler.LoadParameterListFromInventorFile();
            }
            HandlingCode = HandlingCodeEnum.kEventHandled;
        }

        private void OnCloseDocument(Inventor.Document DocumentObject, string FullDocumentName,
                                     EventTimingEnum BeforeOrAfter, NameValueMap Context,
                                     out HandlingCodeEnum HandlingCode)
        {
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // The list kept under the closed file's name is dropped after the close completes.
                _ParameterHandler.ClearParameterList(FullDocumentName);
            }
            HandlingCode = HandlingCodeEnum.kEventHandled;
        }

        /// <summary>
        /// The lock keeps two document events from running setup at the same time. When
        /// _IsInitialized is set, the version check is skipped and the last result is reused.
        /// DetachStartUpEvents is called at the end of every pass.
        /// </summary>
        void OnOpenDocument(Inventor.Document doc, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            lock (this)
            {
                if (!_IsInitialized)
                {
                    try
                    {
                        // A failing check is ignored, and the earlier value, true unless SetState
                        // changed it, stands.
                        _IsHighestLiveLinkVersion = VersionHandler.IsHighestLiveLinkVersion(_Addin, m_inventorApplication);
                    }
                    catch (Exception)
                    {
                    }
                }


                if (_IsHighestLiveLinkVersion)
                {
                    // Panels are added only in the ribbon interface style; any other style gets
                    // none.
                    if (this.m_inventorApplication.UserInterfaceManager.InterfaceStyle ==
                        InterfaceStyleEnum.kRibbonInterface)
                    {
                        AddRennetorRibbon();
                        SelectionUI selectionUi = new SelectionUI(m_inventorApplication, _AddInCLSIDString, _Addin);
                        // The selection UI places its buttons into the panels created just above,
                        // so AddRennetorRibbon must run first.
                        selectionUi.AddRennetorRibbon(_ParametersPartButtonDef16, _ParametersAssemblyButtonDef16,
                                                    _ParametersPartRibbonPanel, _ParametersAssemblyRibbonPanel);
                    }
                }
                else
                {
                    // When a higher version is present, this instance stops handling save and
                    // close events.
                    DetachSaveEvents();
                    DetachCloseEvent();
                }

                DetachStartUpEvents();
                _IsInitialized = true;

                HandlingCode = HandlingCodeEnum.kEventHandled;
            }
        }

        /// <summary>
        /// Same setup as OnOpenDocument, reached through a new document instead of an opened one.
        /// </summary>
        void OnNewDocument(Inventor.Document doc, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            lock (this)
            {
                if (!_IsInitialized)
                {
                    try
                    {
                        _IsHighestLiveLinkVersion = VersionHandler.IsHighestLiveLinkVersion(_Addin, m_inventorApplication);
                    }
                    catch (Exception)
                    {
                    }
                }

                if (_IsHighestLiveLinkVersion)
                {
                    if (this.m_inventorApplication.UserInterfaceManager.InterfaceStyle ==
                        InterfaceStyleEnum.kRibbonInterface)
                    {
                        AddRennetorRibbon();
                        SelectionUI selectionUi = new SelectionUI(m_inventorApplication, _AddInCLSIDString, _Addin);
                        selectionUi.AddRennetorRibbon(_ParametersPartButtonDef16, _ParametersAssemblyButtonDef16,
                                                    _ParametersPartRibbonPanel, _ParametersAssemblyRibbonPanel);
                    }
                }
                else
                {
                    DetachSaveEvents();
                    DetachCloseEvent();
                }

                DetachStartUpEvents();
                _IsInitialized = true;

                HandlingCode = HandlingCodeEnum.kEventHandled;
            }
        }

        /// <summary>
        /// Acts only on save-as, recognised when the first context entry (NameValueMap indexes from
        /// 1) is SaveCopyAsFileName. Saving A.ipt as B.ipt records A.ipt in the before phase, then
        /// copies A.ipt's stored list to B.ipt in the after phase.
        /// </summary>
        void OnSaveDocument(Document doc, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            //Copy parameter list when original document is saved with different name / location
            try
            {
                // Checking the count first keeps Name[1] from being read on an empty map. Any
                // exception is swallowed, so HandlingCode is still set.
                if (Context.Count > 0 && Context.Name[1] == "SaveCopyAsFileName")
                {
                    if (BeforeOrAfter == EventTimingEnum.kBefore)
                    {
                        this._oldActiveDocPathFileName = doc.FullFileName;
                    }
                    else if (BeforeOrAfter == EventTimingEnum.kAfter)
                    {
                        string newFileName = (string) Context.Value["SaveCopyAsFileName"];
                        // The copy gets the list too; the document stays open under its old name
                        // and keeps its own. Nothing happens when the names match.
                        if (doc.FullFileName != newFileName)
                        {
                            this._ParameterHandler.CopyParameterList(this._oldActiveDocPathFileName, newFileName);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            HandlingCode = HandlingCodeEnum.kEventHandled;
        }

        /// <summary>
        /// With isInitialized true, the next open or new document event skips the version check and
        /// uses the value given here.
        /// </summary>
        public void SetState(bool isHighestLiveLinkVersion, bool isInitialized)
        {
            _IsHighestLiveLinkVersion = isHighestLiveLinkVersion;
            _IsInitialized = isInitialized;
        }

       #endregion
    }

}
