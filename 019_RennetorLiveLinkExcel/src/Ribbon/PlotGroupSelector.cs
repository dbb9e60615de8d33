/*
 * Prepares and shows the plot settings window for the plot group named by a tag. Execute reads the
 * group from the model, follows its dataset to a solution, and fills the display text, parameters
 * and type data, along with base-class state such as Sol, ResultTypeData and the selected indexes.
 * Depending on whether the type data's solution representation is "solutioninfo", it builds either
 * loop-level view models or outer and inner solution-number selections. After OK it writes the
 * choices back through the matching base-class setters. If the group has no dataset, the dataset
 * has no solution, or the solution type is "None", it returns early without showing the window,
 * and IsSelected stays false.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Ribbon.Properties;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using ExcelAddIn1.Dialogs;
using ExcelAddIn1.ViewModels;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class PlotGroupSelector : ResultsDataSelectorBase, IPlotGroupSelector
    {
        #region Private Fields
        private readonly string _PlotGroupTag;
        #endregion

        #region Public Properties
        public string Title
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.LocalizeAndCapitalize("Plot_settings", false);

                return string.Empty;
            }
        }

        public System.Drawing.Icon FormIcon
        {
            // link to our icon, based on a bitmap created dynamically
            get
            {
                return System.Drawing.Icon.FromHandle(Resources.llexcel_dice.GetHicon());
            }
        }

        // LABELS

        public string PlotGroupInfoText
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Plot_group_information");

                return string.Empty;
            }
        }

        public string PlotGroupSettingsText
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Plot_group_settings");

                return string.Empty;
            }
        }

        public string PlotGroupLabel
        {
            get
            {
                if (_Localisation != null)
                    return string.Format("{0}:", _Localisation.Localize("Plot_group"));

                return string.Empty;
            }
        }

        public string DataSetLabel
        {
            get
            {
                if (_Localisation != null)
                    return string.Format("{0}:", _Localisation.Localize("Data_set"));

                return string.Empty;
            }
        }

        public string PlotButton
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Plot");

                return string.Empty;
            }
        }

        public string CloseButton
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Close");

                return string.Empty;
            }
        }

        public string ParameterValueLabel
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Parameter_value");

                return string.Empty;
            }
        }

        // PLOT GROUP TEXT BOX

        public string PlotGroupTextBox { get; set; }

        public bool PlotGroupTextBoxEnabled { get; set; }

        // DATA SET TEXT BOX

        public string DataSetTextBox { get; set; }

        public bool DataSetTextBoxEnabled { get; set; }

        // PARAMETERS

        public bool ParametersEnabled { get; set; }
        public string[] Parameters { get; set; }

        // PLOT TYPE

        public string PlotTypeLabel { get; set; }
        public bool PlotTypeLabelEnabled { get; set; }
        public bool PlotTypeLabelVisible { get; set; }

        public bool PlotTypeEnabled { get; set; }
        public bool PlotTypeVisible { get; set; }

        public bool IsSelected { get; private set; }
        #endregion

        #region Constructor
        public PlotGroupSelector(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, string plotGroupTag) : base(ribbonServiceBuilder, rennetorModelService)
        {
            // The tag must be non-empty; these checks run only after the base constructor has
            // already received the same arguments.
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("commonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            if (string.IsNullOrEmpty(plotGroupTag)) throw new ArgumentNullException("plotgrouptag");

            _PlotGroupTag = plotGroupTag;
        }
        #endregion

        public void Execute()
        {
            // Resets per-run state so that repeated calls start with no loop level and no
            // selection.
            LoopLevel = null;
            ResultsGroupTag = _PlotGroupTag;
            IsSelected = false;

            // The label starts as the localized "Time:" and keeps that value if one of the early
            // returns below is taken.
            string time = _Localisation.Localize("Time");
            PlotTypeLabel = $"{time}:";


            ResultFeature plotGroup = _RennetorModelService.Model.result(_PlotGroupTag);

            // we have captured PlotGroupTag from the results branch tree item, so we can fill in a display string
            PlotGroupTextBox = $"{plotGroup.name()} ({_PlotGroupTag})";
            PlotGroupTextBoxEnabled = false;

            // We get the data set tag from the model itself, so we can check if there is something bound to this datasource
            DataSetTextBox = plotGroup.getString("data");
            // "none" means no dataset is bound; returning here leaves the dataset box enabled
            // state unset and shows no window.
            if (DataSetTextBox == "none")
            {
                // quit and do nothing as data source missing
                return;
            }
            DataSetTextBoxEnabled = false;

            // get solution data from dataset
            if (!_RennetorModelService.Model.result().dataset(DataSetTextBox).hasProperty("solution"))
            {
                return;
            }

            var parameterSolutionData = _RennetorModelService.Model.result().dataset(DataSetTextBox);

            // Parameter stuff
            string parameterSolution = parameterSolutionData.getString("solution");
            // Temporarily holds the raw solution type; "None" ends the run before the window is
            // shown.
            PlotTypeLabel = _RennetorModelService.Model.sol(parameterSolution).getType();
            if (PlotTypeLabel == "None")
            {
                return;
            }
            
            // Sol must be set first, because both GetParameters and GetPlotTypeData take it, and
            // ResultTypeData is used below to choose the view models.
            Sol = GetSol(parameterSolution);
            Parameters = GetParameters(Sol);
            ResultTypeData = _RennetorModelService.GetPlotTypeData((int)LevelType.OuterSolnum, Sol, ResultsGroupTag);

            // Compares the raw type before the next line replaces it with a display label, so this
            // order matters: a "Stationary" solution disables the plot type selector.
            PlotTypeEnabled = PlotTypeLabel != "Stationary";
            PlotTypeLabel = GetSolutionTypeLabel(PlotTypeLabel);
            TypeLabel = PlotTypeLabel;
            PlotTypeLabelVisible = true;
            PlotTypeLabelEnabled = true;

            // -1 marks that no parameter is selected when there is no solution data.
            ParametersSelected = (Sol == null) ? -1 : GetSelectedParameter(_RennetorModelService.Model.result(_PlotGroupTag), Sol.Length);
            // Enabled only when at least one parameter exists.
            ParametersEnabled = (Parameters == null || Parameters.Length == 0) ? false : true;

            // Uses the converted display label, not the raw solution type.
            TypeDataSelected = GetSelectedType(_RennetorModelService.Model.result(_PlotGroupTag), PlotTypeLabel);

            // Chooses between the loop-level path and the outer/inner solution-number path, both
            // when building the window and when reading back the choice.
            bool isLoopLevel = ResultTypeData.SolRepresentation == "solutioninfo";

            // Loop level setup
            Dictionary<int, DataSelectionViewModel> viewModels = new Dictionary<int, DataSelectionViewModel>();
            DataSelectionViewModel outerSolnumVM = null;

            DataSelectionViewModel innerSolnumVM = null;
            List<DataSelectionViewModel> outerInnerSolnumVM = null;

            PlotSettingsViewModel tun = new PlotSettingsViewModel(this);

            // Computed before the window opens and used only by the loop-level path after OK.
            bool outerInnerSolsEnabled = !string.IsNullOrWhiteSpace(ResultTypeData.LoopLevelInput);

            if (isLoopLevel)
            {
                var levelDisplayData = CreateLevelDisplayData(ResultTypeData);
                viewModels = CreateLoopLevelViewModels(levelDisplayData, plotGroup);
            }
            else
            {
                // Fills outerSolnumVM and innerSolnumVM through ref; on the loop-level path both
                // stay null.
                outerInnerSolnumVM = CreateSolNumDataSelections(ref outerSolnumVM, Parameters, ref innerSolnumVM);
            }


            PlotSettingsWindow plotSettingsWindow = null;
            if (isLoopLevel)
                plotSettingsWindow = new PlotSettingsWindow(tun, viewModels.Values.ToList());
            else
                plotSettingsWindow = new PlotSettingsWindow(tun, outerInnerSolnumVM);

            plotSettingsWindow.Title = Title;
            // ShowDialog returns a nullable bool, and only an explicit true counts as accepted.
            bool? result = plotSettingsWindow.ShowDialog();
            if (result.HasValue && result.Value)
            {
                IsSelected = true;

                if (isLoopLevel)
                {
                    // Returns so that the outer and inner setters, whose view models are null on
                    // this path, are not called.
                    SetLoopLevelSelections(viewModels.Values, outerInnerSolsEnabled);
                    return;
                }
                SetOuterSolSelections(outerSolnumVM);
                SetInnerSolSelections(innerSolnumVM);
            }								
		}
    }
}
