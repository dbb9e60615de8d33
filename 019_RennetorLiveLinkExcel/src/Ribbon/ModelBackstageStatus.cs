/*
 * Gathers what a backstage status page shows about the current model and server: localized
 * captions, a description, an image, key/value detail rows and server and port text. RefreshStatus
 * must run first. Until then the model service is null and ConnectedToServer is false, so
 * Description gives the no-model message, Image is null and GetStatusData returns an empty list.
 * The constructor obtains its services once from the builder and renders the localized no-model
 * text into a 200 by 200 bitmap. RefreshStatus uses that bitmap as the image whenever no model is
 * loaded or the server is unreachable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using Rennetor.LiveLink.Excel.Ribbon.Properties;
using Microsoft.Office.Core;

namespace Rennetor.LiveLink.Excel.Ribbon
{
  using Excel = Microsoft.Office.Interop.Excel;
    public class ModelBackstageStatus : IModelBackstageStatus
    {
        #region Fields

        /// <summary>
        /// Assigned only by RefreshStatus, so it is null until the first refresh.
        /// </summary>
        private IRennetorModelService _CurrentRennetorModelService;
        private readonly IRibbonServiceBuilder _Builder;
        private IRennetorServerService _RennetorServerService;
        private RennetorConnectionService _RennetorConnectionService;
        /// <summary>
        /// Taken in the constructor and again on each refresh; only its ModelImage is read, to pick
        /// the image.
        /// </summary>
        private IRennetorModelInfo _Current;
        private readonly ILocalisationResolver _Localisation;
        /// <summary>
        /// Created only when RefreshStatus catches an exception, and disposed and cleared in that
        /// method's finally block.
        /// </summary>
        private IDialogService _Dialog;
        private IRennetorPathResolver _PathResolver;
        private readonly IConstants _Constants;

        private readonly IExcelAddinGlobals _Globals;

        #endregion

        #region Properties
        public string Title
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.LocalizeAndCapitalize("RENNETOR_status", false);
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Null until RefreshStatus runs. When a model is loaded but has no image, the previous
        /// value stays, and that can be the no-model bitmap from an earlier refresh.
        /// </summary>
        public Bitmap Image { get; private set; }
        public string Description
        {
            get
            {
                // Reads the state stored by RefreshStatus rather than querying the server, so a
                // lost connection shows here only after the next refresh or after
                // ConnectedToServer is set.
                if (_CurrentRennetorModelService == null || _CurrentRennetorModelService.Model == null || !ConnectedToServer)
                {
                    if (_Localisation != null)
                    {
                        return GetNoModelLoadedMessage();
                    }
                    return string.Empty;
                }
                return _CurrentRennetorModelService.Model.comments();
            }
        }
        public Icon FormIcon
        {
            get
            {
                return Icon.FromHandle(Resources.llexcel_dice.GetHicon());
            }
        }
        public string Label
        {
            get
            {
                if (_Localisation != null)
                {
                    return String.Format("{0}:", _Localisation.Localize("Model_description"));
                }
                return string.Empty;
            }
        }
        public string OkButton
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.Localize("OK");
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// RefreshStatus overwrites IsModelLoaded on each pass, and overwrites ConnectedToServer
        /// whenever a connection service exists.
        /// </summary>
        public bool IsModelLoaded { get; set; }
        public bool ConnectedToServer { get; set; }

        #endregion
        /// <summary>
        /// Creates a representation of the current status
        /// </summary>
        /// <param name="ribbonServiceBuilder"></param>
        public ModelBackstageStatus(IRibbonServiceBuilder ribbonServiceBuilder, IExcelAddinGlobals globals)
        {
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (globals == null) throw new ArgumentNullException("globals");

            _Builder = ribbonServiceBuilder;
            _Globals = globals;
            _Localisation = _Builder.CreateLocalisationResolver();
            _PathResolver = _Builder.CreateRennetorPathResolver();
            _Current = _Globals.RennetorModels.GetCurrentModelInfo();
            _Constants = _Builder.CreateConstants();
            _RennetorServerService = _Builder.CreateRennetorServerService();
            _RennetorConnectionService = _Builder.CreateRennetorConnectionService();
            // Field initializers run before the constructor body, so noModelLoadedImage already
            // exists here. The text becomes a path in bold Arial with an em size of 25, centered
            // both ways in the bitmap's full bounds, and is filled in black with antialiasing. The
            // using blocks dispose each GDI+ object once drawing ends.
            using (var graphics = Graphics.FromImage(noModelLoadedImage))
            {
                using (var path = new GraphicsPath())
                {
                    using (var stringFormat = new StringFormat())
                    {
                        using (var f = new Font("Arial", 25, FontStyle.Bold))
                        {
                            using (var solidBrush = new SolidBrush(Color.Black))
                            {
                                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                                stringFormat.Alignment = StringAlignment.Center;
                                stringFormat.LineAlignment = StringAlignment.Center;
                                var graphicsUnit = GraphicsUnit.Display;
                                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                                path.AddString(
                                    _Localisation.LocalizeError("No_model_is_currently_loaded"), f.FontFamily, (int)f.Style,
                                    f.Size, noModelLoadedImage.GetBounds(ref graphicsUnit), stringFormat);
                                graphics.FillPath(solidBrush, path);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One bitmap per instance, reused as Image on every refresh that finds no model.
        /// </summary>
        private Bitmap noModelLoadedImage = new Bitmap(200, 200);

        /// <summary>
        /// Joins three parts with blank lines between them: the localized no-model error, the
        /// connect string from the constants, and server information. When not connected, the third
        /// part is the not-connected error. When connected but without a model, it reads "Server: h
        /// Port: 9" (in the localized words) for host h and port 9.
        /// </summary>
        private string GetNoModelLoadedMessage()
        {
            Debug.WriteLine("model is null");
            string noModel = _Localisation.LocalizeError("No_model_is_currently_loaded");
            string connectionString = _Constants.RennetorConnectString;
            string serverInformation = string.Empty;
            if (!ConnectedToServer)
            {
                serverInformation = _Localisation.LocalizeError("Not_connected_to_a_server");
            }
            else if (_RennetorServerService != null)
            {
                serverInformation = string.Format("{0}: {1} {2}: {3}",_Localisation.Localize("Server"), _RennetorServerService.APIEngine.Host(), _Localisation.Localize("Port"), _RennetorServerService.APIEngine.Port());
            }
            var noModelMessage = string.Format(
                    "{0}\n\n{1}\n\n{2}",noModel, connectionString, serverInformation);

            return noModelMessage;
        }

        /// <summary>
        /// Refreshing the state of this object will also refresh
        /// the instance of the  Rennetor_modelService.
        /// </summary>
        public void RefreshStatus()
        {
            // The model service and model info are read first, then the server is probed, and only
            // then are the three conditions tested. This order means the connection flag is fresh,
            // not left over from an earlier refresh, whenever a connection service exists.
            try
            {
                _CurrentRennetorModelService = _Globals.RennetorModels.GetCurrentModel();
                _Current = _Globals.RennetorModels.GetCurrentModelInfo();
                
                if (_RennetorConnectionService != null)
                {
                    ConnectedToServer = _RennetorConnectionService.IsServerRunning(false);
                }
                // Any missing piece marks the model as not loaded and switches Image to the
                // no-model bitmap before returning.
                if (_CurrentRennetorModelService == null ||_CurrentRennetorModelService.Model == null || !ConnectedToServer)
                {
                    IsModelLoaded = false;
                    GetNoModelLoadedMessage();
                    Image = noModelLoadedImage;
                    return;
                }
                ConnectedToServer = true;
                IsModelLoaded = true;
                if (_Current != null && _Current.ModelImage != null && _Current.ModelImage.Image != null)
                {
                    Image = _Current.ModelImage.Image;
                }
                Debug.WriteLine("model OK");
            }
            catch (Exception ex)
            {
                // A new dialog service reports the error, and properties keep whatever values were
                // set before the exception.
                _Dialog = _Builder.CreateDialogService();
                _Dialog.ShowErrorDialog(ex);
            }
            finally
            {
                if (_Dialog != null)
                {
                    _Dialog.Dispose();
                    _Dialog = null;
                }
            }
        }
        /// <summary>
        /// Each "row" of information is actually a tuple that
        /// is being displayed in the 2 consecutive columns of
        /// the list view
        /// </summary>
        /// <returns></returns>
        public List<KeyValue> GetStatusData()
        {
            // Rows come out in a fixed order: name, path, author, creation date, modification
            // date, last editor, used products and version. The model itself is not checked for
            // null; a null model makes the first call throw, which is caught, so the list comes
            // back empty.
            List<KeyValue> retval = new List<KeyValue>();
            if (_CurrentRennetorModelService == null ||!ConnectedToServer )
            {
                return retval;
            }
            try
            {
                string path = _CurrentRennetorModelService.Model.getFilePath();
                // Name is the last segment of the path, so models\plant.rx gives plant.rx.
                retval.Add(new KeyValue(_Localisation.Localize("Name"), System.IO.Path.GetFileName(path)));
                retval.Add(new KeyValue(_Localisation.Localize("Path"), path));
                retval.Add(new KeyValue(_Localisation.Localize("Author"), _CurrentRennetorModelService.Model.author()));
                retval.Add(new KeyValue(_Localisation.Localize("Date_created"), _CurrentRennetorModelService.Model.dateCreated()));
                retval.Add(new KeyValue(_Localisation.Localize("Date_modified"), _CurrentRennetorModelService.Model.dateModified()));
                retval.Add(new KeyValue(_Localisation.Localize("Last_modified_by"), _CurrentRennetorModelService.Model.lastModifiedBy()));
                var usedProducts = _CurrentRennetorModelService.Model.getUsedProducts();
                // Product names are joined with a comma and space, so ["A", "B"] shows as "A, B".
                retval.Add(new KeyValue(_Localisation.Localize("Used_products"), string.Join(", ", usedProducts)));
                retval.Add(new KeyValue(_Localisation.Localize("RENNETOR_version"), _CurrentRennetorModelService.Model.version()));
            }
            catch (Exception ex)
            {
                // A failure part way through keeps the rows added before it and drops the rest,
                // since the list is returned after the catch.
                Debug.WriteLine(ex.Message);
            }
            return retval;

        }

        /// <summary>
        /// Queries the server service directly without checking ConnectedToServer, unlike
        /// ServerPortInformation.
        /// </summary>
        public string GetPortLabel()
        {
            return string.Format("{0}: {1}", _Localisation.Localize("Port"), _RennetorServerService.APIEngine.Port());
        }

        public string GetServerLabel()
        {
            return string.Format("{0}: {1}",_Localisation.Localize("Server"), _RennetorServerService.APIEngine.Host());
        }

        public string ServerPortInformation
        {
            get
            {
                string retVal = string.Empty;
                if (ConnectedToServer)
                {
                     retVal = string.Format("{0}: {1}\t\t\t {2}: {3}", _Localisation.Localize("Server"), 
                         _RennetorServerService.APIEngine.Host(), _Localisation.Localize("Port"), 
                         _RennetorServerService.APIEngine.Port());
                }
                else
                {
                    // When disconnected, tab characters stand in for host and port, so the line
                    // keeps the same label layout without values.
                    retVal = string.Format("{0}: {1}\t\t\t {2}: {3}", _Localisation.Localize("Server"), "\t", _Localisation.Localize("Port"), "\t");
                }
                return retVal;
            }
        }
    }
}
