using System;
using System.Collections.Generic;
using System.Linq;
using ExcelAddIn1.ViewModels;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// What the point evaluation and plot settings selectors share: the solution data to offer
    /// (parameters, solution numbers, loop levels), read from the model and a result feature, and
    /// the choice made in the window, in the form the feature's properties take (1-based indices,
    /// the "manualindices" input).
    /// </summary>
    public abstract class ResultsDataSelectorBase
    {
        protected readonly IRibbonServiceBuilder _Builder;
        protected readonly IRennetorModelService _RennetorModelService;
        protected readonly ILocalisationResolver _Localisation;

        protected ResultsDataSelectorBase(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService)
        {
            _Builder = ribbonServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _Localisation = ribbonServiceBuilder?.CreateLocalisationResolver();
        }

        public double[][] LoopLevel { get; set; }
        public double[][] LoopLevelIndices { get; set; }
        public string LoopLevelInputs { get; set; }
        public int[] SolNumIndices { get; set; }
        public int[] SolNum { get; set; }
        public string InnerInput { get; set; }
        public int[] OuterSolNumIndices { get; set; }
        public int[] OuterSolNum { get; set; }
        public string OuterInput { get; set; }
        public string[] Interp { get; set; }
        public string T { get; set; }
        public string[] Sol { get; set; }
        public int ParametersSelected { get; set; }
        public IResultTypeData ResultTypeData { get; set; }
        public int TypeDataSelected { get; set; }
        public int[] LoopLevelsSelected { get; set; }
        public string TypeLabel { get; set; }
        public string ResultsGroupTag { get; set; }

        /// <summary>
        /// The solutions to read the data from: the one given.
        /// </summary>
        protected string[] GetSol(string solutionTag)
        {
            return new[] { solutionTag };
        }

        /// <summary>
        /// The parameter values of the solution, as "name=value"; none for a solution without parameters.
        /// </summary>
        protected string[] GetParameters(string[] sol)
        {
            var solution = _RennetorModelService.Model.sol(sol[0]);
            var names = solution.getPNames() ?? new string[0];
            var values = solution.getPVals() ?? new double[0];
            if (names.Length == 0)
            {
                return new string[0];
            }
            return values.Select(value => string.Format("{0}={1}", names[0], value)).ToArray();
        }

        /// <summary>
        /// The index of the parameter value that the feature uses (outersolnum, 1-based), 0 when it names none.
        /// </summary>
        protected int GetSelectedParameter(PropFeature feature, int count)
        {
            return SelectedIndex(feature, "outersolnum", count);
        }

        /// <summary>
        /// The index of the solution number that the feature uses (solnum, 1-based); 0 for a
        /// stationary solution or when it names none.
        /// </summary>
        protected int GetSelectedType(PropFeature feature, string solutionType)
        {
            return solutionType == "Stationary" ? 0 : SelectedIndex(feature, "solnum", int.MaxValue);
        }

        /// <summary>
        /// The label of the solution numbers of that solution type.
        /// </summary>
        protected string GetSolutionTypeLabel(string solutionType)
        {
            switch (solutionType)
            {
                case "Time": return string.Format("{0}:", _Localisation.Localize("Time"));
                case "Parametric": return string.Format("{0}:", _Localisation.Localize("Parameter_value"));
                case "Eigenvalue": return string.Format("{0}:", _Localisation.Localize("Eigenvalue"));
                default: return solutionType;
            }
        }

        /// <summary>
        /// One entry a loop level of the data: its values, their descriptions where there are.
        /// </summary>
        protected List<LevelDisplay> CreateLevelDisplayData(IResultTypeData typeData)
        {
            var levels = new List<LevelDisplay>();
            for (int i = 0; i < typeData.Levels; i++)
            {
                var name = typeData.LevelNames != null && i < typeData.LevelNames.Length ? typeData.LevelNames[i] : string.Format("Level {0}", i + 1);
                var descriptions = typeData.SolutionDescriptions != null && i < typeData.SolutionDescriptions.Count ? typeData.SolutionDescriptions[i] : new string[0];
                var values = typeData.LevelVals != null && i < typeData.LevelVals.Count ? typeData.LevelVals[i].SelectMany(v => v).ToArray() : new double[0];
                var count = Math.Max(descriptions.Length, values.Length);
                var items = Enumerable.Range(0, count)
                    .Select(j => Tuple.Create(j < descriptions.Length ? descriptions[j] : values[j].ToString(), (j + 1).ToString()))
                    .ToArray();
                levels.Add(new LevelDisplay(i, name, string.Format("{0}:", name), items, 0));
            }
            return levels;
        }

        /// <summary>
        /// A selection a loop level, with the entries the feature uses (looplevelindices) chosen.
        /// </summary>
        protected Dictionary<int, DataSelectionViewModel> CreateLoopLevelViewModels(List<LevelDisplay> levels, PropFeature feature)
        {
            var used = feature.hasProperty("looplevelindices") ? feature.getDoubleMatrix("looplevelindices") : null;
            var viewModels = new Dictionary<int, DataSelectionViewModel>();
            for (int i = 0; i < levels.Count; i++)
            {
                var selected = used != null && i < used.Length
                    ? used[i].Select(index => (int)index - 1).ToArray()
                    : new[] { levels[i].SelectedIndex };
                viewModels[i] = new DataSelectionViewModel(levels[i].Label, levels[i].DisplayItems, selected);
            }
            return viewModels;
        }

        /// <summary>
        /// The selections of the parameter values (outer) and of the solution numbers (inner) that
        /// the solution has.
        /// </summary>
        protected List<DataSelectionViewModel> CreateSolNumDataSelections(ref DataSelectionViewModel outer, string[] parameters, ref DataSelectionViewModel inner)
        {
            var selections = new List<DataSelectionViewModel>();
            if (parameters != null && parameters.Length > 0)
            {
                outer = new DataSelectionViewModel(string.Format("{0}:", _Localisation.Localize("Parameter_value")),
                    parameters.Select((p, i) => Tuple.Create(p, (i + 1).ToString())).ToArray(), new[] { Math.Max(ParametersSelected, 0) });
                selections.Add(outer);
            }
            var solNums = ResultTypeData == null ? null : ResultTypeData.SolNumAllowedValues;
            if (solNums != null && solNums.Length > 0)
            {
                inner = new DataSelectionViewModel(TypeLabel,
                    solNums.Select((s, i) => Tuple.Create(s, (i + 1).ToString())).ToArray(), new[] { Math.Max(TypeDataSelected, 0) });
                selections.Add(inner);
            }
            return selections;
        }

        protected void SetLoopLevelSelections(IEnumerable<DataSelectionViewModel> viewModels, bool usingLoopLevelInputs)
        {
            var chosen = viewModels.Select(vm => vm.SelectedIndices).ToArray();
            LoopLevelsSelected = chosen.Select(indices => indices.Length > 0 ? indices[0] + 1 : 1).ToArray();
            if (usingLoopLevelInputs)
            {
                LoopLevelInputs = "manualindices";
                LoopLevelIndices = chosen.Select(indices => indices.Select(index => (double)(index + 1)).ToArray()).ToArray();
            }
        }

        protected void SetOuterSolSelections(DataSelectionViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }
            OuterSolNumIndices = viewModel.SelectedIndices.Select(index => index + 1).ToArray();
            OuterInput = "manualindices";
            ParametersSelected = viewModel.SelectedIndices.DefaultIfEmpty(-1).First();
        }

        protected void SetInnerSolSelections(DataSelectionViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }
            SolNumIndices = viewModel.SelectedIndices.Select(index => index + 1).ToArray();
            InnerInput = "manualindices";
            TypeDataSelected = viewModel.SelectedIndices.DefaultIfEmpty(-1).First();
        }

        private static int SelectedIndex(PropFeature feature, string property, int count)
        {
            if (!feature.hasProperty(property))
            {
                return 0;
            }
            var numbers = feature.getIntArray(property);
            if (numbers == null || numbers.Length == 0 || numbers[0] < 1 || numbers[0] > count)
            {
                return 0;
            }
            return numbers[0] - 1;
        }
    }
}
