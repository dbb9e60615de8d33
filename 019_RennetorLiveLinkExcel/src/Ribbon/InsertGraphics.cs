using System;
using System.Diagnostics;
using System.IO;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Shape = Microsoft.Office.Interop.Excel.Shape;


namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    ///   Command specifically for the InsertGraphics button.
    /// </summary>
    /// <seealso cref="ICommand" />
    public class InsertGraphics : ICommand
    {
        /// <summary>
        ///   The constants
        /// </summary>
        private readonly IConstants _Constants;

        /// <summary>
        ///   The settings
        /// </summary>
        private readonly IExcelAddinSettings _Settings;

        /// <summary>
        ///   The builder
        /// </summary>
        private readonly IRibbonServiceBuilder _Builder;

        /// <summary>
        ///   The localisation
        /// </summary>
        private readonly ILocalisationResolver _Localisation;

        /// <summary>
        ///   The ribbon
        /// </summary>
        private readonly ILiveLinkRibbon _Ribbon;

        /// <summary>
        ///   The ActiveExcel helper instance
        /// </summary>
        private readonly IExcelActive _Active;

        /// <summary>
        ///   The connection service for use in connection or running the Rennetor server.
        /// </summary>
        private IRennetorConnectionService  _ConnectionService;

        /// <summary>
        ///   The plot group tag
        /// </summary>
        private readonly string _PlotGroupTag;

        /// <summary>
        ///   The dialog service
        /// </summary>
        private IDialogService _DialogService;

        /// <summary>
        ///   The Rennetor model service
        /// </summary>
        private readonly IRennetorModelService _RennetorModelService;

        /// <summary>
        ///   Initializes a new instance of the <see cref="InsertGraphics" /> class.
        /// </summary>
        /// <param name="ribbonServiceBuilder">The ribbon service builder.</param>
        /// <param name="rennetorModelService">The Rennetor model service.</param>
        /// <param name="ribbon">The ribbon.</param>
        /// <param name="plotGroupTag">The plot group tag.</param>
        /// <param name="settings">The settings.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   ribbonServiceBuilder
        ///   or
        ///   rennetorModelService
        ///   or
        ///   ribbon
        ///   or
        ///   settings
        /// </exception>
        public InsertGraphics(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService,
            ILiveLinkRibbon ribbon, string plotGroupTag, IExcelAddinSettings settings)
        {
            if (ribbonServiceBuilder == null)
            {
                throw new ArgumentNullException("ribbonServiceBuilder");
            }

            if (rennetorModelService == null)
            {
                throw new ArgumentNullException("rennetorModelService");
            }

            if (ribbon == null)
            {
                throw new ArgumentNullException("ribbon");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            _Builder = ribbonServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _Ribbon = ribbon;
            _Settings = settings;

            // Assumes the ribbon builder also implements ICoreServiceBuilder; otherwise the cast
            // throws InvalidCastException.
            _Localisation = ((ICoreServiceBuilder)_Builder).CreateLocalisationResolver();

            // The tag is captured once at construction, so a plot group chosen later on the ribbon
            // is not seen by this instance.
            _PlotGroupTag = plotGroupTag;

            _Constants = _Builder.CreateConstants();
            _Active = _Builder.CreateExcelActive();
            _ConnectionService = _Builder.CreateRennetorConnectionService();
            _DialogService = _Builder.CreateDialogService();
        }

        /// <summary>
        ///   Executes this instance.
        /// </summary>
        public void Execute()
        {
            if (string.IsNullOrEmpty(_PlotGroupTag))
            {
                // Without a plot group tag there is nothing to extract or export, so the user gets
                // an error and nothing is inserted.
                _DialogService.ShowErrorDialog(_Localisation.LocalizeError("No_graphics_available"));
                return;
            }

            // Returns silently; any message to the user is left to the connection service.
            if (!_ConnectionService.IsGraphicsServer())
            {
                return;
            }

            var graphicsExtractor = new GraphicsExtractor(_RennetorModelService, _PlotGroupTag);

            string tempPath = Path.GetTempPath();
            // A fixed file name in the temp folder, so each run overwrites the image written by
            // the previous one.
            string imfilename = string.Format("{0}image.png", tempPath);

            // Used as the picture size only when the bitmap branch does not replace it with the
            // bitmap's own size.
            int defaultWidth = _Constants.BitmapDefaultWidth;
            int defaultHeight = _Constants.BitmapDefaultHeight;

            // insert static image
            if (_Settings.InsertGraphics)
            {
                 // The exported file is then scaled in InsertBitmap by the Scaling setting,
                 // whereas the bitmap branch is inserted at scale 1.
                 var commandTable = new ExportGraphicsFeature(_RennetorModelService, imfilename, _PlotGroupTag);

                commandTable.Execute();
            }
            else
            {
                try
                {
                    File.Delete(imfilename);
                    System.Drawing.Bitmap plotGroupBitmap = graphicsExtractor.GetGraphics();
                    if (plotGroupBitmap == null)
                    {
                        // A null bitmap means nothing was extracted, so the method returns before
                        // any file check or insertion.
                        return;
                    }

                    plotGroupBitmap.Save(imfilename, System.Drawing.Imaging.ImageFormat.Png);
                    defaultWidth = plotGroupBitmap.Width;
                    defaultHeight = plotGroupBitmap.Height;
                }
                catch (Exception e)
                {
                    // Export failures are only logged; the image from an earlier run was removed
                    // before the export, so nothing stale is inserted below.
                    Debug.WriteLine(string.Format("Snapshot export files: {0}",e));
                }
            }

            // Guards against a failed export, since AddPicture needs an existing file.
            if (File.Exists(imfilename))
            {
                InsertBitmap(imfilename, defaultWidth, defaultHeight);
            }
        }

        /// <summary>
        ///   Inserts the bitmap.
        /// </summary>
        /// <param name="imfilename">The imfilename.</param>
        /// <param name="defaultWidth">The default width.</param>
        /// <param name="defaultHeight">The default height.</param>
        private void InsertBitmap(string imfilename, int defaultWidth, int defaultHeight)
        {
            Worksheet worksheet = _Active.GetOrAddActiveSheet();
            Range currentRange = _Active.GetActiveCell();
            // The picture's top-left corner is placed at the active cell, in points.
            float leftpos = (float) currentRange.Left;
            float toppos = (float) currentRange.Top;

            // LinkToFile false with SaveWithDocument true embeds a copy, so the workbook does not
            // depend on the temp file.
            Shape newFigure = worksheet.Shapes.AddPicture(imfilename, MsoTriState.msoFalse, MsoTriState.msoTrue,
                                                          leftpos, toppos, defaultWidth, defaultHeight);

            float scaling = _Settings.InsertGraphics ? _Settings.Scaling : 1; // bitmap already scaled

            // Scaling relative to the original size (msoTrue) keeps the factor independent of any
            // earlier resize; for example 0.5 halves both sides.
            newFigure.ScaleHeight(scaling, MsoTriState.msoTrue, Type.Missing);
            newFigure.ScaleWidth(scaling, MsoTriState.msoTrue, Type.Missing);

            newFigure.AlternativeText = _Localisation.LocalizeAndCapitalize("Generated_by_RENNETOR_Multiphysics", false);
            // Every inserted figure gets this same name, so names do not tell multiple figures
            // apart.
            newFigure.Name = "COMSOLfigure";
        }
    }
}
