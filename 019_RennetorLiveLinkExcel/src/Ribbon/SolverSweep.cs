/*
 * Backs the parametric sweep dialog for the model's studies. The constructor captures the study
 * tags once, builds the combo box text from them in the same order, and loads the first study's
 * parametric feature into SweepDataList. The Sweep form receives this object, edits the list and
 * StudyComboBoxSelected, and may call UpdateTable, UpdateSweepParameters and Export.
 * StudyComboBoxSelected indexes both StudyComboBox and _StudyTags, and every feature access goes
 * through ParametricFeature, which uses that index. Execute solves the chosen study only when the
 * dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The parametric sweep of a study: its parameters and their values (typed, or read from a
    /// sheet range), written to the study's parametric feature; OK then solves the study. Export
    /// writes the table to the sheet.
    /// </summary>
    public class SolverSweep : ICommand
    {
        /// <summary>
        /// Used both as the feature type searched for and as the sweep type shown on every loaded
        /// row.
        /// </summary>
        private const string ParametricType = "Parametric";

        private readonly IRibbonServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly IExcelAddinSettings _Settings;
        private readonly ILocalisationResolver _Localisation;
        private readonly string[] _StudyTags;

        public SolverSweep(IRibbonServiceBuilder builder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon, IExcelAddinSettings settings)
        {
            _Builder = builder ?? throw new ArgumentNullException("builder");
            _RennetorModelService = rennetorModelService ?? throw new ArgumentNullException("rennetorModelService");
            _Ribbon = ribbon;
            _Settings = settings;
            _Localisation = builder.CreateLocalisationResolver();
            _StudyTags = _RennetorModelService.Model.study().tags();
            // Entries read "label (tag)", for example "Study 1 (std1)", in the order of
            // _StudyTags, so one index serves both arrays.
            StudyComboBox = _StudyTags.Select(tag => string.Format("{0} ({1})", _RennetorModelService.Model.study(tag).label(), tag)).ToArray();
            // false forces a fresh read, and StudyComboBoxSelected is still 0 here, so the first
            // study's rows load; with no studies the list is just empty.
            UpdateTable(false);
        }

        public string Title { get { return _Localisation.LocalizeAndCapitalize("Parametric_sweep", false); } }
        public string StudyLabel { get { return string.Format("{0}:", _Localisation.Localize("Study")); } }
        public string ExportButton { get { return _Localisation.Localize("Export"); } }
        public string OkButton { get { return _Localisation.Localize("OK"); } }
        public string CancelButtonText { get { return _Localisation.Localize("Cancel"); } }
        public Icon FormIcon { get { return Icon.FromHandle(Properties.Resources.llexcel_sweep_settings.GetHicon()); } }
        public string SweepTypeDataColumnHeader { get { return _Localisation.Localize("Sweep_type"); } }
        public string ParameterNameDataColumnHeader { get { return _Localisation.Localize("Parameter_name"); } }
        public string ParameterValueListDataColumnHeader { get { return _Localisation.Localize("Parameter_value_list"); } }
        public string RangeDataColumnHeader { get { return _Localisation.Localize("Range"); } }

        public string[] StudyComboBox { get; private set; }
        public int StudyComboBoxSelected { get; set; }
        public List<SweepData> SweepDataList { get; set; }
        public int DataGridViewRowCount { get; set; }
        public bool IsSelected { get; private set; }

        public void Execute()
        {
            // With no studies the dialog is never opened, and this return also keeps
            // _StudyTags[StudyComboBoxSelected] below from indexing an empty array.
            if (_StudyTags.Length == 0)
            {
                using (var dialog = _Builder.CreateDialogService())
                {
                    dialog.ShowWarningDialog("No_studies_found");
                }
                return;
            }
            using (var form = new Sweep(this))
            {
                IsSelected = form.ShowDialog() == DialogResult.OK;
            }
            if (IsSelected)
            {
                new SolveModel(_Builder, _Ribbon, _RennetorModelService, _Settings).Solve(_StudyTags[StudyComboBoxSelected], true);
            }
        }

        /// <summary>
        /// The rows of the chosen study's parametric feature; keepRows keeps the rows typed so far.
        /// </summary>
        public void UpdateTable(bool keepRows)
        {
            // Rows are kept only when asked and a list exists; a null list always falls through
            // and reloads.
            if (keepRows && SweepDataList != null)
            {
                return;
            }
            var feature = ParametricFeature();
            // The list is replaced before the checks, so a study without a parametric feature or
            // without pname gives an empty list, not the old rows or null.
            SweepDataList = new List<SweepData>();
            if (feature == null || !feature.hasProperty("pname"))
            {
                return;
            }
            var names = feature.getStringArray("pname");
            // Without plistarr every row gets an empty value text.
            var values = feature.hasProperty("plistarr") ? feature.getDoubleMatrix("plistarr") : new double[0][];
            // Row i pairs names[i] with values[i] joined by spaces in invariant culture, so values
            // {0.5, 1, 2} become "0.5 1 2"; names beyond the value rows get empty text.
            for (int i = 0; i < names.Length; i++)
            {
                SweepDataList.Add(new SweepData
                {
                    ParameterNames = names[i],
                    ParameterValues = i < values.Length ? string.Join(" ", values[i].Select(v => v.ToString(CultureInfo.InvariantCulture))) : string.Empty,
                    Range = string.Empty,
                    SweepType = ParametricType
                });
            }
        }

        /// <summary>
        /// Writes the rows to the study's parametric feature: a row's values come from its sheet
        /// range where it names one.
        /// </summary>
        public void UpdateSweepParameters()
        {
            var feature = ParametricFeature();
            if (feature == null || SweepDataList == null)
            {
                return;
            }
            // Rows with a blank name are dropped before both arrays are built, so pname and
            // plistarr keep the same length and order.
            var rows = SweepDataList.Where(row => !string.IsNullOrWhiteSpace(row.ParameterNames)).ToList();
            var sheet = _Builder.CreateExcelActive().GetOrAddActiveSheet();
            // A non-blank Range wins over typed values. Typed text is split on spaces and commas,
            // so "1, 2 3" gives 1, 2 and 3, and text that is not a number makes double.Parse throw
            // FormatException. A range's Value2 is flattened row by row because a two-dimensional
            // array enumerates its last index fastest, so A1:B2 gives A1, B1, A2, B2.
            var values = rows.Select(row => string.IsNullOrWhiteSpace(row.Range)
                ? row.ParameterValues.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()
                : ((object[,])sheet.Range[row.Range].Value2).Cast<object>().Select(Convert.ToDouble).ToArray()).ToArray();
            // The i-th list in plistarr belongs to the i-th name, which is the same pairing
            // UpdateTable reads back.
            feature.set("pname", rows.Select(row => row.ParameterNames).ToArray());
            feature.set("plistarr", values);
        }

        /// <summary>
        /// The sweep table at the active cell.
        /// </summary>
        public void Export()
        {
            using (var excel = _Builder.CreateExcelUtil())
            {
                var header = new[] { ParameterNameDataColumnHeader, ParameterValueListDataColumnHeader, RangeDataColumnHeader };
                // One row per entry and three columns to match the header; SweepType is not
                // written.
                var table = new string[SweepDataList.Count, 3];
                for (int i = 0; i < SweepDataList.Count; i++)
                {
                    table[i, 0] = SweepDataList[i].ParameterNames;
                    table[i, 1] = SweepDataList[i].ParameterValues;
                    table[i, 2] = SweepDataList[i].Range;
                }
                excel.SetCells(header, table, "RENNETOR Sweep", _Settings.Frames);
            }
        }

        /// <summary>
        /// Returns the first feature of the selected study whose type is Parametric, or null when
        /// there are no studies or no such feature.
        /// </summary>
        private PropFeature ParametricFeature()
        {
            if (_StudyTags.Length == 0)
            {
                return null;
            }
            foreach (PropFeature feature in _RennetorModelService.Model.study(_StudyTags[StudyComboBoxSelected]).feature())
            {
                if (feature.getType() == ParametricType)
                {
                    return feature;
                }
            }
            return null;
        }
    }
}
