/*
 * Applies a user's choice of solutions to a plot group's result node and then re-runs the plot.
 * Execute creates a selector for the stored plot group tag and runs it. Only when something was
 * selected does it call SetSelectedParameter for the outer solution settings, then SetSolnum for
 * the inner ones, then RefreshPlot. Both setter methods read the selector through the
 * _PlotGroupSelector field rather than through parameters, so they rely on Execute having assigned
 * it first. The dialog service is created once in the constructor and disposed at the end of
 * Execute, whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using RallaVik;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class PlotSettings : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        /// <summary>
        /// Not readonly, because the finally block in Execute disposes this service and sets it to
        /// null.
        /// </summary>
        private IDialogService _Dialog;
        private readonly string _PlotGroupTag;
        /// <summary>
        /// Replaced on each Execute call; SetSelectedParameter and SetSolnum read it directly, so
        /// they are only valid after that assignment.
        /// </summary>
        private IPlotGroupSelector _PlotGroupSelector;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly ILocalisationResolver _Localisation;

        /// <summary>
        /// The builder and model service must be non-null. A null or blank plotGroupTag is accepted
        /// here, and Execute then returns without touching the model.
        /// </summary>
        public PlotSettings(IRibbonServiceBuilder ribbonServiceBuilder,
            IRennetorModelService rennetorModelService, string plotGroupTag)
        {
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            _Builder = ribbonServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _PlotGroupTag = plotGroupTag;

            _Dialog = _Builder.CreateDialogService();
            _Localisation = _Builder.CreateLocalisationResolver();
        }

        public void Execute()
        {
            try
            {
                // Returning here still passes through the finally block, so the dialog service is
                // disposed even when nothing runs.
                if (string.IsNullOrWhiteSpace(_PlotGroupTag))
                {
                    return;
                }
                _PlotGroupSelector = _Builder.CreatePlotGroupSelector(_RennetorModelService, _PlotGroupTag);
                _PlotGroupSelector.Execute();
                // When nothing was selected, no property is written and the plot is not re-run.
                if (_PlotGroupSelector.IsSelected)
                {
                    Debug.WriteLine($"paramidx: {_PlotGroupSelector.ParametersSelected}");
                    Debug.WriteLine($"pidx: {_PlotGroupSelector.TypeDataSelected}");

                    Debug.Assert(_PlotGroupSelector.Sol != null, "_PlotGroupSelector.Sol != null");
                    // Sol.Length tells SetSelectedParameter how many outer solutions exist. For
                    // example, with a Sol length of 3, ParametersSelected of 1 and no outer input,
                    // outersolnum becomes 2.
                    SetSelectedParameter(_PlotGroupSelector.Sol.Length,
                                         _PlotGroupSelector.ParametersSelected,
                                         _RennetorModelService, _PlotGroupTag);

                    // Outer settings are written before inner ones, and both before RefreshPlot,
                    // so the run sees the full selection.
                    SetSolnum(_PlotGroupSelector.PlotTypeLabel, _RennetorModelService, _PlotGroupTag);

                    RefreshPlot(_RennetorModelService, _PlotGroupTag);
                }
            }
            catch (CsServerException e)
            {
                Debug.WriteLine($"PlotSettings threw a CsServerException: {e.MessageResource} : {e.Message}");
                // Server errors carry a message resource that is turned into localised text; any
                // other exception is passed to the dialog as is.
                var dialog = _Localisation.LocalizeError(e.MessageResource);
                _Dialog.ShowErrorDialog(dialog);
            }
            catch (Exception e)
            {
                _Dialog.ShowErrorDialog(e);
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
        /// Runs the result node and reads its "title" afterwards. It copies that title into
        /// "windowtitle", then runs again so the copied value is applied.
        /// </summary>
        private void RefreshPlot(IRennetorModelService rennetorModelService, string plotGroupTag)
        {
            rennetorModelService.Model.result(plotGroupTag).run();

            var title = rennetorModelService.Model.result(plotGroupTag).getString("title");
            rennetorModelService.Model.result(plotGroupTag).set("windowtitle", title);
            
            rennetorModelService.Model.result(plotGroupTag).run();
        }

        /// <summary>
        /// Writes nothing for "Stationary" plots. Otherwise it takes the first matching branch: an
        /// explicit loop-level list, then a loop-level input string, then inner input or SolNum,
        /// and finally the selected row index.
        /// </summary>
        private void SetSolnum(string plotType, IRennetorModelService rennetorModelService, string plotGroupTag)
        {
            if (plotType != "Stationary")
            {
                // NOTE: Jira TEX-222, Solution info syntax
                if (_PlotGroupSelector.ResultTypeData.SolRepresentation == "solutioninfo" &&
                    _PlotGroupSelector.LoopLevelsSelected != null &&
                    _PlotGroupSelector.LoopLevelsSelected.Any())
                {
                    // Loop levels are written as a string array, so a selection such as {1, 3}
                    // becomes "1" and "3".
                    rennetorModelService.Model.result(plotGroupTag)
                                .set("looplevel",
                                     _PlotGroupSelector.LoopLevelsSelected
                                                       .Select(i => i.ToString())
                                                       .ToArray());
                } 
                else if (_PlotGroupSelector.ResultTypeData.SolRepresentation == "solutioninfo" &&
                    !string.IsNullOrWhiteSpace(_PlotGroupSelector.LoopLevelInputs))
                {
                    rennetorModelService.Model.result(plotGroupTag)
                                .set("looplevelinput",
                                     _PlotGroupSelector.LoopLevelInputs);
                    // The input string is tested by substring, so one string can trigger several
                    // of the following writes.
                    if (_PlotGroupSelector.LoopLevelInputs.Contains("manualindices"))
                    {
                        rennetorModelService.Model.result(plotGroupTag)
                                .set("looplevelindices",
                                     _PlotGroupSelector.LoopLevelIndices);
                    }
                    // "manualindices" also contains "manual", so it is removed before the test.
                    // "manualindices" alone therefore sets no looplevel, while "manual" does.
                    if (_PlotGroupSelector.LoopLevelInputs.Replace("manualindices", "").Contains("manual"))
                    {
                        rennetorModelService.Model.result(plotGroupTag)
                                .set("looplevel", _PlotGroupSelector.LoopLevel);
                    }
                    if (_PlotGroupSelector.LoopLevelInputs.Contains("interp") &&
                        _PlotGroupSelector.Interp != null)
                    {
                        // Interp is written only when the input asks for interpolation and a value
                        // exists.
                        rennetorModelService.Model.result(plotGroupTag)
                                .set("interp", _PlotGroupSelector.Interp);
                    }
                }
                // NOTE: General method for getting solution indices
                else if (_PlotGroupSelector.SolNum != null && _PlotGroupSelector.SolNum.Any() ||
                    !string.IsNullOrWhiteSpace(_PlotGroupSelector.InnerInput))
                {
                    // This branch is also entered when only SolNum is non-empty, but every write
                    // inside it requires a non-blank InnerInput.
                    if (!string.IsNullOrWhiteSpace(_PlotGroupSelector.InnerInput))
                    {
                        rennetorModelService.Model.result(plotGroupTag)
                                .set("innerinput",
                                     _PlotGroupSelector.InnerInput);
                    }
                    if (!string.IsNullOrWhiteSpace(_PlotGroupSelector.InnerInput) &&
                        _PlotGroupSelector.InnerInput.Contains("manualindices"))
                    {
                        rennetorModelService.Model.result(plotGroupTag)
                                .set("solnumindices",
                                     _PlotGroupSelector.SolNumIndices);
                    }
                    // Same substring rule as the loop-level case: "manualindices" is stripped so
                    // that only a plain "manual" sets solnum.
                    if (!string.IsNullOrWhiteSpace(_PlotGroupSelector.InnerInput) &&
                        _PlotGroupSelector.InnerInput.Replace("manualindices", "").Contains("manual"))
                    {
                        rennetorModelService.Model.result(plotGroupTag)
                                .set("solnum", _PlotGroupSelector.SolNum);
                    }
                    if (!string.IsNullOrWhiteSpace(_PlotGroupSelector.InnerInput) &&
                        _PlotGroupSelector.InnerInput.Contains("interp") &&
                        _PlotGroupSelector.T != null)
                    {
                        // SetSelectedParameter may already have written "t" from the same T. This
                        // later write leaves the same value.
                        rennetorModelService.Model.result(plotGroupTag)
                                .set("t", _PlotGroupSelector.T);
                    }
                }
                else if (_PlotGroupSelector.TypeDataSelected >= 0)
                {
                    // TypeDataSelected is zero-based and solnum is one-based, so index 0 becomes
                    // solnum 1. A negative index writes nothing.
                    rennetorModelService.Model.result(plotGroupTag)
                                .set("solnum", _PlotGroupSelector.TypeDataSelected + 1);
                }
            }
        }

        /// <summary>
        /// Mirrors the inner-input logic of SetSolnum, but for the outer* properties. When there is
        /// no outer input or list, it falls back to the selected index.
        /// </summary>
        private void SetSelectedParameter(int solLength, int selected, IRennetorModelService rennetorModelService, string plotGroupTag)
        {
            // Because && binds tighter than ||, this is true when OuterSolNum is non-empty or
            // OuterInput is non-blank.
            if (_PlotGroupSelector.OuterSolNum != null && 
                _PlotGroupSelector.OuterSolNum.Any() ||
                !string.IsNullOrWhiteSpace(_PlotGroupSelector.OuterInput))
            {
                if (!string.IsNullOrWhiteSpace(_PlotGroupSelector.OuterInput))
                {
                    rennetorModelService.Model.result(plotGroupTag)
                                .set("outerinput",
                                     _PlotGroupSelector.OuterInput);
                }
                if (!string.IsNullOrWhiteSpace(_PlotGroupSelector.OuterInput) &&
                    _PlotGroupSelector.OuterInput.Contains("manualindices"))
                {
                    rennetorModelService.Model.result(plotGroupTag)
                                .set("outersolnumindices",
                                     _PlotGroupSelector.OuterSolNumIndices);
                }
                if (!string.IsNullOrWhiteSpace(_PlotGroupSelector.OuterInput) &&
                    _PlotGroupSelector.OuterInput.Replace("manualindices", "").Contains("manual"))
                {
                    // The check strips "manualindices" first, so that only a plain "manual" marker
                    // writes outersolnum.
                    rennetorModelService.Model.result(plotGroupTag)
                                .set("outersolnum", _PlotGroupSelector.OuterSolNum);
                } 
                if (!string.IsNullOrWhiteSpace(_PlotGroupSelector.OuterInput) &&
                    _PlotGroupSelector.OuterInput.Contains("interp") &&
                    _PlotGroupSelector.T != null)
                {
                    rennetorModelService.Model.result(plotGroupTag)
                                .set("t", _PlotGroupSelector.T);
                }
            }
            else if (solLength > 1 && selected >= 0)
            {
                // Only used when there is more than one outer solution. With solLength 1, or with
                // selected -1, nothing is written.
                rennetorModelService.Model.result(plotGroupTag)
                            .set("outersolnum", selected + 1);
            }
        }
    }
}
