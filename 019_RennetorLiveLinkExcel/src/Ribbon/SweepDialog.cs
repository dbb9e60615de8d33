/*
 * Sweep dialog contracts. The controller has export, update and study-change handlers. The view
 * offers study names with a selected index, and a grid exchanged as a List of SweepData. The
 * read-only DataGridViewRowCount lets a controller check the grid's size without fetching the
 * list.
 */
using Rennetor.LiveLink.Excel.Core;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    internal interface ISweepController : IFormController
    {
        void OnExportButtonClick();

        void OnUpdateButtonClick();

        void OnStudyComboBoxSelectedIndexChanged();
    }

    public interface ISweepView
    {
        string Title { get; set; }
        string StudyLabel { get; set; }
        string ExportButton { get; set; }
        string OkButton { get; set; }
        string CancelButtonText { get; set; }
        System.Drawing.Icon FormIcon { get; set; }
        string SweepTypeDataColumnHeader { get; set; }
        string ParameterNameDataColumnHeader { get; set; }
        string ParameterValueListDataColumnHeader { get; set; }
        string RangeDataColumnHeader { get; set; }
        string[] StudyComboBox { get; set; }
        /// <summary>
        /// A position in StudyComboBox, meaningful only within that array's bounds.
        /// </summary>
        int StudyComboBoxSelected { get; set; }

        string NameHeader { get; set; }
        string Expressions { get; set; }
        System.Collections.Generic.List<SweepData> SweepDataList { get; set; }

        int DataGridViewRowCount { get; }
    }
}
