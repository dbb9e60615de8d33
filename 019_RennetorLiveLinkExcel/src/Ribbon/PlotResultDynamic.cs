/*
 * Runs a result plot group named by the ribbon control's tag. Before running it, it sends the
 * output to the window named "window1" and copies the result's title into the window title. On
 * success it records the tag here and on the ribbon. Exceptions are written only to debug output,
 * so a failed run shows nothing to the user and leaves both tags unchanged.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using System.Diagnostics;
    using RallaVik;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using Rennetor.LiveLink.Excel.Core.Util;

    public class PlotResultDynamic : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly ILiveLinkRibbon _Ribbon;  
        private readonly string _Tag;               
        /// <summary>
        /// Null until an Execute succeeds, and after that it always equals _Tag.
        /// </summary>
        public string PlotGroupTag { get; private set; }
        private readonly IRennetorModelService _RennetorModelService;

        public PlotResultDynamic(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon, string controlTag)
        {
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            if (ribbon == null) throw new ArgumentNullException("ribbon");
            // An empty tag is rejected as well as a null one, and both are reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(controlTag)) throw new ArgumentNullException("controlTag");

            this._Builder = ribbonServiceBuilder;
            this._RennetorModelService = rennetorModelService;
            this._Ribbon = ribbon;
            this._Tag = controlTag;
       }

        public void Execute()
        {
            try
            {
                // The window and window title are set before run(), so they apply to the run.
                _RennetorModelService.Model.result(_Tag).set("window", "window1");
                String title = _RennetorModelService.Model.result(_Tag).getString("title");
                _RennetorModelService.Model.result(_Tag).set("windowtitle", title);
                _RennetorModelService.Model.result(_Tag).run();
                // Reached only when every model call above succeeded.
                PlotGroupTag = _Tag;
                _Ribbon.PlotGroupTag = _Tag;
            }
            catch (CsServerException csException)
            {
                Debug.WriteLine(string.Format("PlotResultDynamic threw a CsServerException: {0} : {1}", csException.MessageResource, csException.Message));
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

    }
}
