/*
 * Runs the point-evaluation dialog. It restores earlier settings from the active cell's comment,
 * builds a temporary evaluation feature in the model to learn how the chosen data set's solution
 * is structured, and collects the user's expression, points and solution selections. Execute does
 * all of this in one pass: it reads saved settings, creates the temporary feature and copies the
 * non-empty settings into it. It then builds view models and shows a modal window whose data-set
 * change handler rebuilds the feature and selections. After OK it stores the results and sets
 * IsSelected. A finally block always removes the temporary feature and releases the dialog
 * service, Excel helper and window.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using ExcelAddIn1.Dialogs;
using ExcelAddIn1.ViewModels;
using System.Collections.Generic;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class PointSelector : ResultsDataSelectorBase, IPointSelector, ICommand
    {

      
        private readonly IConstants _Constants;

        /// <summary>
        /// Created anew in each Execute, with one layout for loop-level solutions and another
        /// otherwise; it is closed and cleared in the finally block.
        /// </summary>
        private EvaluationWindow _EvaluationWindow;

        private IExcelUtil _ExcelUtil;
        private readonly IExcelActive _Active;
        private IDialogService _Dialog;
        private readonly IResultAction _ResultAction;
        public IDialogProperties DialogProperties { get; set; }
        /// <summary>
        /// Reset to false at the start of Execute and set to true only after the window returns
        /// true, so callers can tell an accepted evaluation from a cancelled one.
        /// </summary>
        public bool IsSelected { get; private set; }

        /// <summary>
        /// Each dialog label below follows the same rule: it is localized when localisation is
        /// available and is otherwise an empty string. The field captions get a trailing colon.
        /// </summary>
        public string DataSetLabel
        {
            get
            {
                if (_Localisation != null)
                {
                    return $"{_Localisation.Localize("Data_set")}:";
                }
                return string.Empty;
            }
        }

        public string DataLabel
        {
            get
            {
                if (_Localisation != null)
                {
                    return $"{_Localisation.Localize("Data")}:";
                }
                return string.Empty;
            }
        }

        public string SelectionLabel
        {
            get
            {
                if (_Localisation != null)
                {
                    return $"{_Localisation.Localize("Selection")}:";
                }
                return string.Empty;
            }
        }

        public string ExpressionLabel
        {
            get
            {
                if (_Localisation != null)
                {
                    return $"{_Localisation.Localize("Expression")}:";
                }
                return string.Empty;
            }
        }

        public string OkButton
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.Localize("OK");
                }

                return string.Empty;
            }
        }

        public string CancelButtonText
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.Localize("Cancel");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a new Icon from the bitmap resource's handle on every read.
        /// </summary>
        public Icon FormIcon => Icon.FromHandle(Properties.Resources.llexcel_dice.GetHicon());

        public string Title
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.LocalizeAndCapitalize("Point_evaluation", false);
                }
                return string.Empty;
            }
        }

        public string NoExpression
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.LocalizeError("Expression_can_not_be_empty");
                }
                return string.Empty;
            }
        }

        public string NoPointsSelected
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.LocalizeError("No_points_selected");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Lets the user select several points with Shift and Ctrl.
        /// </summary>
        public SelectionMode PointsListSelectionMode => SelectionMode.MultiExtended;

        public int DataSetSelected { get; set; }

        public string DataSet { get; set; }

        public string Expression { get; set; }

        public string[] PointsDataSet { get; set; }

        public string[] Tags { get; set; }

        public int PointsDataSetSelected { get; set; }

        public string[] PointsDataSetList { get; set; }

        public int[] PointsDataSetListSelected { get; set; }

        /// <summary>
        /// Before the window opens, this holds the 1-based indices restored from the comment. After
        /// OK, it holds the selected point labels parsed as integers.
        /// </summary>
        public int[] RennetorPointsSelected { get; private set; }

        /// <summary>
        /// Tag of the temporary EvalPoint feature made with the "internal_" prefix. It is replaced
        /// whenever the data set changes and removed in Execute's finally block.
        /// </summary>
        public string TemporaryPointEvaluationTag { get; set; }

        /// <summary>
        /// The null checks run after the base constructor has already received both arguments.
        /// </summary>
        public PointSelector(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService)
            : base(ribbonServiceBuilder, rennetorModelService)
        {
            if (ribbonServiceBuilder == null)
            {
                throw new ArgumentNullException("ribbonServiceBuilder");
            }
            if (rennetorModelService == null)
            {
                throw new ArgumentNullException("rennetorModelService");
            }
            _ExcelUtil = _Builder.CreateExcelUtil();
            _Active = _Builder.CreateExcelActive();
            _Dialog = _Builder.CreateDialogService();
            _Constants = _Builder.CreateConstants();
            _ResultAction = _Builder.CreateResultAction();
        }

        public void Execute()
        {
            try
            {
                this.IsSelected = false;
                // Settings from an earlier evaluation are read back from the active cell's
                // comment, but only when it carries the "RENNETOR EvalPoint" marker; otherwise the
                // defaults from PropertiesEvalpoint are used.
                var comment = _ExcelUtil.GetComment(_Active.GetActiveCell());
                var prop = new DialogProperties(_Constants.PropertiesEvalpoint);
                if (!string.IsNullOrEmpty(comment) && comment.Contains("RENNETOR EvalPoint"))
                {
                    prop.SetFromString(comment);
                }
                // Tags lists the solution data sets. SetPointsDataSetSelectedIndex indexes its
                // first entry, so it must hold at least one tag.
                this.Tags = this._RennetorModelService.GetTags("Solution");
               
                this.Expression = prop.GetString("expr");
                string dataset = prop.GetString("dataset");
                // Sets DataSet, which the next line needs to fetch that data set's points, so the
                // order matters.
                SetPointsDataSetSelectedIndex(dataset);
                this.PointsDataSetList = this._RennetorModelService.GetPoints(this.DataSet);
                var idx = prop.GetIntArray("idx");
                // Runs after PointsDataSetList is filled, because saved indices are applied only
                // when that list is non-empty.
                SetPointsListSelectedIndex(prop.GetIntArray("idx"));

                // Stops before any temporary feature is created for this run.
                if (this.PointsDataSetList == null)
                {
                    _Dialog.ShowWarningDialog("No_solution_data_available");
                    return;
                }
                string looplevelInput = prop.GetString("looplevelinput");
                double[][] looplevel = prop.GetDoubleMatrix("looplevel");
                double[][] looplevelindex = prop.GetDoubleMatrix("looplevelindices");

                string[] interp = prop.GetStringArray("interp");
                string innerInput = prop.GetString("innerinput");
                string outerInput = prop.GetString("outerinput");

                int[] solnumindices = prop.GetIntArray("solnumindices");
                int[] outerSolnumIndices = prop.GetIntArray("outersolnumindices");
                int[] solnum = prop.GetIntArray("solnum");
                int[] outersolnum = prop.GetIntArray("outersolnum");
                string t = prop.GetString("t");

                // The data set's "solution" property names the solution whose parameters and type
                // drive the selection controls.
                string soltag = (_RennetorModelService.Model.result().dataset(this.DataSet) as VelteLix.PropFeature).getString("solution");
                this.Sol = this.GetSol(soltag);
                var solutionType = _RennetorModelService.Model.sol(soltag).getType();
                this.TypeLabel = GetSolutionTypeLabel(solutionType);

                // A uniquely tagged EvalPoint feature is created so that GetEvaluationTypeData can
                // report how this data set's solution is represented. The feature is never kept:
                // the finally block removes it.
                TemporaryPointEvaluationTag = _RennetorModelService.Model.result().numerical().uniquetag("internal_");
                var evaluation = _RennetorModelService.Model.result().numerical().create(TemporaryPointEvaluationTag, "EvalPoint") as VelteLix.NumericalFeature;
                evaluation.set("data", this.DataSet);

                // -1 marks that there is no solution array to choose a parameter from.
                this.ParametersSelected = this.Sol == null ? -1 : GetSelectedParameter(evaluation, this.Sol.Length);
                this.TypeDataSelected = GetSelectedType(evaluation, solutionType);
             

                // Each restored setting is copied to the feature only when it is non-empty, so
                // missing keys leave the feature's own defaults in place.
                if (!string.IsNullOrWhiteSpace(looplevelInput))
                    evaluation.set("looplevelinput", looplevelInput);

                if (looplevel.Any())
                    evaluation.set("looplevel", looplevel);

                if (looplevelindex.Any())
                    evaluation.set("looplevelindices", looplevelindex);

                if (!string.IsNullOrWhiteSpace(innerInput))
                    evaluation.set("innerinput", innerInput);
               

                if (solnum.Any())
                    evaluation.set("solnum", solnum);

                if (solnumindices.Any())
                    evaluation.set("solnumindices", solnumindices);
                
                if (!string.IsNullOrWhiteSpace(outerInput))
                    evaluation.set("outerinput", outerInput);
              

                if (outersolnum.Any())
                    evaluation.set("outersolnum", outersolnum);

                if (outerSolnumIndices.Any())
                    evaluation.set("outersolnumindices", outerSolnumIndices);

                if (interp.Any())
                    evaluation.set("interp", interp);

                if (t.Any())
                    evaluation.set("t", t);

                var evaluationViewModel = new EvaluationSettingsViewModel(this);
                evaluationViewModel.DataSets.AddRange(this.Tags);
                // Point labels are stored 1-based, so the entry at list index i is preselected
                // when idx holds i + 1. For example, idx {1, 3} preselects the first and third
                // points.
                DisplayItem CreateItem(string p,int index) => new DisplayItem() { Label = p, Value = p, IsSelected = idx.Contains(index+1) };
                   
                foreach (var item in this.PointsDataSetList.Select((p,index)=> CreateItem(p,index)))
                {
                    evaluationViewModel.EntitySelections.Add(item);
                }

                // Read after the feature's data and optional settings are set, so the returned
                // type data reflects this data set.
                var evaluationTypeData = _RennetorModelService.GetEvaluationTypeData(TemporaryPointEvaluationTag);
                ResultTypeData = evaluationTypeData;
                // The "solutioninfo" representation uses per-loop-level selections; any other
                // representation uses parameter and solution-number selections.
                var usingLoopLevels = evaluationTypeData.SolRepresentation == "solutioninfo";
                var usingLoopLevelInputs = evaluationTypeData.LoopLevelInput != null && evaluationTypeData.LoopLevelInput.Any();

                var levelDisplayData = new List<LevelDisplay>();
                var loopLevelViewModels = new Dictionary<int, DataSelectionViewModel>();
                DataSelectionViewModel parametersDataSelectionViewModel = null;
                DataSelectionViewModel evaluationTypeParametersDataSelectionViewModel = null;
                var solNumDataSelectionViewModels = new List<DataSelectionViewModel>();

                if (usingLoopLevels)
                {
                    levelDisplayData = CreateLevelDisplayData(evaluationTypeData);
                    loopLevelViewModels = CreateLoopLevelViewModels(levelDisplayData, evaluation);

                    _EvaluationWindow = new EvaluationWindow(evaluationViewModel, loopLevelViewModels.Values.ToList());
                }
                else
                {
                    // The two ref arguments receive the view models that SetOuterSolSelections and
                    // SetInnerSolSelections read after OK.
                    solNumDataSelectionViewModels = CreateSolNumDataSelections(ref parametersDataSelectionViewModel, GetParameters(this.Sol), ref evaluationTypeParametersDataSelectionViewModel);

                    _EvaluationWindow = new EvaluationWindow(evaluationViewModel, solNumDataSelectionViewModels);
                }

                // The handler reassigns the captured locals evaluation, usingLoopLevels,
                // loopLevelViewModels and the ref view models. The code after ShowDialog therefore
                // uses the values of the last data set chosen, not the first one.
                evaluationViewModel.OnDatasetChanged = () =>
                {
                    this.DataSet = evaluationViewModel.DataSetText;
                    if (!string.IsNullOrWhiteSpace(TemporaryPointEvaluationTag))
                    {
                        // The old temporary feature is removed before a fresh one is made for the
                        // new data set, so only one exists at a time.
                        _RennetorModelService.Model.result().numerical().remove(TemporaryPointEvaluationTag);

                        TemporaryPointEvaluationTag = _RennetorModelService.Model.result().numerical().uniquetag("internal_");
                        evaluation = _RennetorModelService.Model.result().numerical().create(TemporaryPointEvaluationTag, "EvalPoint") as VelteLix.NumericalFeature;
                        evaluation.set("data", this.DataSet);
                    }

                    // The old selections are cleared first, so a data set without a solution ends
                    // up showing none.
                    _EvaluationWindow.RemoveDataSelections();

                    // Data sets without a "solution" property have no solution to query, so the
                    // rebuild stops here.
                    if (!(_RennetorModelService.Model.result().dataset(this.DataSet) as VelteLix.PropFeature).hasProperty("solution"))
                        return;

                    soltag = (_RennetorModelService.Model.result().dataset(this.DataSet) as VelteLix.PropFeature).getString("solution");
                    this.Sol = this.GetSol(soltag);
                    solutionType = _RennetorModelService.Model.sol(soltag).getType();
                    this.TypeLabel = GetSolutionTypeLabel(solutionType);

                    this.ParametersSelected = this.Sol == null ? -1 : GetSelectedParameter(evaluation, this.Sol.Length);
                    this.TypeDataSelected = GetSelectedType(evaluation, solutionType);

                    evaluationTypeData = _RennetorModelService.GetEvaluationTypeData(TemporaryPointEvaluationTag);
                    ResultTypeData = evaluationTypeData;
                    usingLoopLevels = evaluationTypeData.SolRepresentation == "solutioninfo";
                    usingLoopLevelInputs = evaluationTypeData.LoopLevelInput != null && evaluationTypeData.LoopLevelInput.Any();

                    levelDisplayData = new List<LevelDisplay>();
                    loopLevelViewModels = new Dictionary<int, DataSelectionViewModel>();

                    if (usingLoopLevels)
                    {
                        levelDisplayData = CreateLevelDisplayData(evaluationTypeData);
                        loopLevelViewModels = CreateLoopLevelViewModels(levelDisplayData, evaluation);
                        _EvaluationWindow.AddDataSelections(loopLevelViewModels.Values.ToList());
                    }
                    else
                    {
                        solNumDataSelectionViewModels = CreateSolNumDataSelections(ref parametersDataSelectionViewModel, GetParameters(this.Sol), ref evaluationTypeParametersDataSelectionViewModel);
                        _EvaluationWindow.AddDataSelections(solNumDataSelectionViewModels);
                    }
                };

                _EvaluationWindow.Title = Title;
                var answer = _EvaluationWindow.ShowDialog();
                // ShowDialog returns a nullable bool; null or false is treated as cancel and
                // leaves IsSelected false.
                if (answer.HasValue && answer.Value)
                {
                    // Each entry's Value is the point label itself, so every selected label must
                    // parse as an integer, otherwise int.Parse throws a FormatException.
                    RennetorPointsSelected = evaluationViewModel
                    .EntitySelections
                    .Where((p) => { return p.IsSelected; })
                    .Select((p) => { return int.Parse(p.Value); })
                    .ToArray();
                    
                    Expression = evaluationViewModel.ExpressionText;

                    // usingLoopLevels may have been changed by the data-set handler, so the branch
                    // matches the selections currently shown.
                    if (usingLoopLevels)
                    {
                        SetLoopLevelSelections(loopLevelViewModels.Values, usingLoopLevelInputs);
                    }
                    else
                    {
                        SetOuterSolSelections(parametersDataSelectionViewModel);
                        SetInnerSolSelections(evaluationTypeParametersDataSelectionViewModel);
                    }

                    this.IsSelected = true;
                }
            }
            finally
            {
                // Runs on OK, on cancel, on the early return and when an exception is thrown, so
                // the temporary feature never stays in the model. The services are disposed and
                // the window is closed here too.
                if (!string.IsNullOrWhiteSpace(TemporaryPointEvaluationTag))
                    _RennetorModelService.Model.result().numerical().remove(TemporaryPointEvaluationTag);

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
                if (_EvaluationWindow != null)
                {
                    _EvaluationWindow.Close();
                    _EvaluationWindow = null;
                }
            }
        }

        /// <summary>
        /// An empty tag selects the first data set. A tag found in Tags selects its position, and
        /// an unknown tag falls back to position 0. For example, with Tags {"dset1", "dset2"} and
        /// tag "dset2", the selected index is 1 and DataSet is "dset2".
        /// </summary>
        private void SetPointsDataSetSelectedIndex(string tag)
        {
            if (tag == "")
            {
                DataSet = Tags[0];
                return;
            }
            var tagsList = Tags.ToList();
            var pos = tagsList.IndexOf(tag);
            if (pos >= 0)
            {
                this.PointsDataSetSelected = pos;
                this.DataSet = tag;
            }
            else
            {
                this.PointsDataSetSelected = 0;
                this.DataSet = Tags[0];
            }
        }
        
        /// <summary>
        /// Null or empty input leaves the current selection unchanged. Otherwise the indices are
        /// stored as given and converted to list positions.
        /// </summary>
        private void SetPointsListSelectedIndex(int[] index)
        {
            if (index == null || index.Length == 0)
            {
                return;
            }
            if (index.Length > 0 && this.PointsDataSetList != null && this.PointsDataSetList.Count() > 0)
            {
                this.RennetorPointsSelected = index;
                SetPointsDataSetSelected();
            }
        }

        /// <summary>
        /// Replaces the point list with the points of the given data set without changing any
        /// selection.
        /// </summary>
        public void GetPoints(string dataset)
        {
            this.PointsDataSetList = this._RennetorModelService.GetPoints(dataset);
        }

        /// <summary>
        /// Converts 1-based point indices to 0-based list positions; for example, {1, 3} becomes
        /// {0, 2}.
        /// </summary>
        private void SetPointsDataSetSelected()
        {
            PointsDataSetListSelected = new int[this.RennetorPointsSelected.Length];
            for (int i = 0; i < this.RennetorPointsSelected.Length; i++)
            {
                PointsDataSetListSelected[i] = RennetorPointsSelected[i] - 1;
            }
        }

        /// <summary>
        /// The reverse of SetPointsDataSetSelected: list positions {0, 2} become point indices {1,
        /// 3}.
        /// </summary>
        private void SetRennetorPoints()
        {
            RennetorPointsSelected = new int[this.PointsDataSetListSelected.Length];

            for (int i = 0; i < this.PointsDataSetListSelected.Length; i++)
            {
                RennetorPointsSelected[i] = PointsDataSetListSelected[i] + 1;
            }
        }
    }
}
