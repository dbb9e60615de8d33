using System.Windows.Controls;
using ExcelAddIn1.ViewModels;

namespace ExcelAddIn1.Dialogs
{
    /// <summary>
    /// The entries of one level of data, each with a check box.
    /// </summary>
    public partial class DataSelectionControl : UserControl
    {
        public DataSelectionControl(DataSelectionViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
