/*
 * Plots the first mesh in the model from the ribbon. The MeshPlotter is built once in the
 * constructor from the progress and language settings and is held for the object's lifetime.
 * Execute looks up the mesh tags, stops if there are none, and plots the first one. Any exception
 * goes to the error dialog. Only the dialog service is disposed and set to null afterwards, so the
 * error dialog is available only during the first Execute.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using Rennetor.LiveLink.Excel.Core;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using Rennetor.LiveLink.Excel.Core.Util;

    public class PlotMesh : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly ILocalisationResolver _Localisation;
        private readonly IRennetorModelService _RennetorModelService;
        private IDialogService _Dialog;
        private readonly IMeshPlotter _Plotter;
        private readonly IExcelAddinSettings _Settings;

        public PlotMesh(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, IExcelAddinSettings settings)
        {
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            if (settings == null) throw new ArgumentNullException("settings");

            this._Builder = ribbonServiceBuilder;
            this._RennetorModelService = rennetorModelService;
            this._Settings = settings;

            _Localisation = this._Builder.CreateLocalisationResolver();
            _Dialog = this._Builder.CreateDialogService();

            // Settings are read here, once, so later changes to progress or language do not reach
            // this plotter.
            _Plotter = new MeshPlotter(_Builder, _Settings.ShowProgress, _Settings.Language);
        }

        public void Execute()
        {
            try
            {
                var meshes = _RennetorModelService.Model.mesh().tags();
                // Returning early still runs the finally block, which disposes the dialog service.
                if (meshes.Length == 0) return;

                // For mesh tags {"m1","m2"}, only "m1" is plotted.
                var mesh = meshes[0];
                _Plotter.Plot(_RennetorModelService, mesh);
            }
            catch (System.Exception ex)
            {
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
    }
}
