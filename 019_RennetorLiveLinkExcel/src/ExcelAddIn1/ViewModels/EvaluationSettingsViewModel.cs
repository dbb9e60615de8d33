using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Rennetor.LiveLink.Excel.Ribbon;

namespace ExcelAddIn1.ViewModels
{
    /// <summary>
    /// What the point evaluation window shows: the data sets, the points of the chosen one, the
    /// expression; and its answers.
    /// </summary>
    public class EvaluationSettingsViewModel
    {
        private string _DataSetText;

        public EvaluationSettingsViewModel(IPointSelector selector)
        {
            _DataSetText = selector.DataSet;
            ExpressionText = selector.Expression;
            DataSetLabel = selector.DataSetLabel;
            SelectionLabel = selector.SelectionLabel;
            ExpressionLabel = selector.ExpressionLabel;
            OkButton = selector.OkButton;
            CancelButton = selector.CancelButtonText;
        }

        public List<string> DataSets { get; } = new List<string>();

        public ObservableCollection<DisplayItem> EntitySelections { get; } = new ObservableCollection<DisplayItem>();

        public string DataSetLabel { get; private set; }
        public string SelectionLabel { get; private set; }
        public string ExpressionLabel { get; private set; }
        public string OkButton { get; private set; }
        public string CancelButton { get; private set; }

        /// <summary>
        /// The chosen data set; a change calls OnDatasetChanged.
        /// </summary>
        public string DataSetText
        {
            get { return _DataSetText; }
            set
            {
                if (_DataSetText == value)
                {
                    return;
                }
                _DataSetText = value;
                OnDatasetChanged?.Invoke();
            }
        }

        public string ExpressionText { get; set; }

        public Action OnDatasetChanged { get; set; }

        public Action OnOk { get; set; }

        public Action OnCancel { get; set; }
    }
}
