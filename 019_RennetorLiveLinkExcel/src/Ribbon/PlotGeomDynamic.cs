/*
 * Plots the geometry whose tag comes from the ribbon control that triggered this command, instead
 * of the first geometry in the model. It shows a "Geometry" status and runs a GeometryPlotter with
 * the progress and detail settings. On success it passes the resulting plot tag to the ribbon; on
 * failure it shows the exception in the error dialog. The finally block clears the status and then
 * disposes the dialog service and Excel utility and sets them to null. Neither service is created
 * again, so both are available only for the first Execute.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using Rennetor.LiveLink.Excel.Core;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using Rennetor.LiveLink.Excel.Core.Util;

    public class PlotGeomDynamic : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly ILocalisationResolver _Localisation;
        private readonly ILiveLinkRibbon _Ribbon;
        private IExcelUtil _ExcelUtil;  
        private IDialogService _Dialog;
        private readonly string _Tag;
        private readonly IExcelAddinSettings _Settings;
        private readonly IRennetorModelService _RennetorModelService;

        public PlotGeomDynamic(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon, string controlTag, IExcelAddinSettings settings)
        {
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            if (ribbon == null) throw new ArgumentNullException("ribbon");
            // An empty tag is rejected as well as a null one, and both are reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(controlTag)) throw new ArgumentNullException("controlTag");
            if (settings == null) throw new ArgumentNullException("settings");

            this._Builder = ribbonServiceBuilder;
            this._RennetorModelService = rennetorModelService;
            this._Ribbon = ribbon;
            this._Tag = controlTag;
            this._Settings = settings;

            _Localisation = _Builder.CreateLocalisationResolver();
            _ExcelUtil = _Builder.CreateExcelUtil();
            _Dialog = _Builder.CreateDialogService();
        }

        public void Execute()
        {
            try
            {
                _ExcelUtil.SetStatus("Geometry");

                // The tag is passed straight to the plotter without being checked against the
                // model's geometry tags.
                IGeometryPlotter geomPlotter = new GeometryPlotter(_Builder, _RennetorModelService, _Tag, _Settings.ShowProgress, _Settings.GeometryDetail);
                geomPlotter.Execute();
                // Reached only when the plotter did not throw, so a failed plot leaves the
                // ribbon's previous tag unchanged.
                _Ribbon.PlotGroupTag = geomPlotter.PlotGeomTag;
            }
            catch (System.Exception ex)
            {
                _Dialog.ShowErrorDialog(ex);
            }
            finally
            {
                // Runs on both success and failure; the status is cleared while the Excel utility
                // still exists.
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
