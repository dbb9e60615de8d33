/*
 * Plots the first geometry in the model from the ribbon. It reads the model's geometry tags and
 * stops if there are none. Otherwise it shows a "Geometry" status, runs a GeometryPlotter using
 * the progress and detail settings, and passes the resulting plot tag to the ribbon. Any exception
 * is shown in the error dialog. The dialog service and Excel utility are created once in the
 * constructor and are disposed and set to null after the first Execute; nothing creates them
 * again.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using Rennetor.LiveLink.Excel.Core;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using Rennetor.LiveLink.Excel.Core.Util;

    public class PlotGeom : ICommand
    {
        /// <summary>
        /// Kept because the geometry plotter is also built from this builder.
        /// </summary>
        private readonly IRibbonServiceBuilder _Builder;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly ILocalisationResolver _Localisation;
        private IDialogService _Dialog;
        private IExcelUtil _ExcelUtil;
        private readonly IExcelAddinSettings _Settings;
        private readonly IRennetorModelService _RennetorModelService;

        public PlotGeom(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon, IExcelAddinSettings settings)
        {
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            if (ribbon == null) throw new ArgumentNullException("ribbon");
            if (settings == null) throw new ArgumentNullException("settings");

            this._Builder = ribbonServiceBuilder;
            this._RennetorModelService = rennetorModelService;
            this._Ribbon = ribbon;
            this._Settings = settings;

            _Localisation = this._Builder.CreateLocalisationResolver();
            _ExcelUtil = this._Builder.CreateExcelUtil();
            _Dialog = this._Builder.CreateDialogService();
        }

        public void Execute()
        {
            try
            {
                var geometries = this._RennetorModelService.Model.geom().tags();
                // Returning here still runs the finally block, which clears the status and
                // disposes both services.
                if (geometries.Length == 0) return;

                // Only the first tag is plotted; for tags {"g1","g2"}, only "g1" is drawn.
                var geometry = geometries[0];
                this._ExcelUtil.SetStatus("Geometry");

                IGeometryPlotter plotter = new GeometryPlotter(_Builder, _RennetorModelService, geometry, _Settings.ShowProgress, _Settings.GeometryDetail);
                plotter.Execute();
                // The ribbon's plot tag changes only when plotting completes without throwing.
                this._Ribbon.PlotGroupTag = plotter.PlotGeomTag;
            }
            catch (System.Exception ex)
            {
                _Dialog.ShowErrorDialog(ex);
            }
            finally
            {
                // The status is cleared before the Excel utility that set it is disposed.
                _ExcelUtil.ClearStatus();
                if (_Dialog != null)
                {
                    _Dialog.Dispose();
                    _Dialog = null;
                }
                if (_ExcelUtil != null)
                {
                    _ExcelUtil.Dispose();
                    _ExcelUtil = null;
                }
            }
        }
    }
}
