/*
 * Plots the mesh whose tag comes from the ribbon control, using a MeshPlotter built once in the
 * constructor from the progress and language settings. Execute passes the model service and the
 * tag to the plotter and shows any exception in the error dialog. The finally block then disposes
 * the dialog service and sets it to null. The dialog service is not created again, so it is
 * available only during the first Execute.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using Rennetor.LiveLink.Excel.Core;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using Rennetor.LiveLink.Excel.Core.Util;

    public class PlotMeshDynamic : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly ILocalisationResolver _Localisation;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly IMeshPlotter _Plotter;
        private IDialogService _Dialog;
        private readonly string _Tag;
        private readonly IExcelAddinSettings _Settings;

        public PlotMeshDynamic(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, string controlTag, IExcelAddinSettings settings)
        {
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            // An empty tag is rejected as well as a null one, and both are reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(controlTag)) throw new ArgumentNullException("controlTag");
            if (settings == null) throw new ArgumentNullException("settings");

            this._Builder = ribbonServiceBuilder;
            this._RennetorModelService = rennetorModelService;
            this._Tag = controlTag;
            this._Settings = settings;

            _Localisation = this._Builder.CreateLocalisationResolver();
            _Dialog = this._Builder.CreateDialogService();
            _Plotter = new MeshPlotter(_Builder, _Settings.ShowProgress, _Settings.Language);

        }

        public void Execute()
        {
            try
            {
                // The tag is given to the plotter as it is, without being checked against the
                // model's mesh tags.
                _Plotter.Plot(_RennetorModelService, _Tag);
            }
            catch (System.Exception ex)
            {
                _Dialog.ShowErrorDialog(ex);
            }
            finally
            {
                // Runs on both success and failure; the plotter itself is kept and is not disposed
                // here.
                if (_Dialog != null)
                {
                    _Dialog.Dispose();
                    _Dialog = null;
                }
            }
        }
    }
}
