/*
 * Runs either a study or a solver sequence of the model held by the model service. It then
 * rebuilds the ribbon's menus and buttons from the new model state and asks the ribbon to redraw,
 * always in that order inside Solve, so the menus reflect the solve just made.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using Rennetor.LiveLink.Excel.Core.Interfaces;

    /// <summary>
    /// Solves a study of the model (or runs a solver sequence), then rebuilds the ribbon's menus
    /// from what the solve made, which shows the first plot.
    /// </summary>
    public class SolveModel : ISolveModel
    {
        private readonly ICoreServiceBuilder _Builder;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly IExcelAddinSettings _Settings;

        public SolveModel(ICoreServiceBuilder builder, ILiveLinkRibbon ribbon, IRennetorModelService rennetorModelService, IExcelAddinSettings settings)
        {
            // Each dependency is required, so a null one throws here rather than later at solve
            // time.
            _Builder = builder ?? throw new ArgumentNullException(nameof(builder));
            _Ribbon = ribbon ?? throw new ArgumentNullException(nameof(ribbon));
            _RennetorModelService = rennetorModelService ?? throw new ArgumentNullException(nameof(rennetorModelService));
            _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }

        public void Solve(string tag, bool isStudy)
        {
            _Builder.CreateModelUtility().ShowProgress(_Settings.ShowProgress);
            // isStudy picks the call: true runs the study with this tag, and false runs every step
            // of the solver sequence with this tag.
            if (isStudy)
            {
                _RennetorModelService.Model.study(tag).run();
            }
            else
            {
                _RennetorModelService.Model.sol(tag).runAll();
            }
            _Ribbon.SetMenusAndButtons(_RennetorModelService);
            // The null-conditional skips the redraw when the ribbon has no RibbonUI yet.
            _Ribbon.RibbonUI?.Invalidate();
        }
    }
}
