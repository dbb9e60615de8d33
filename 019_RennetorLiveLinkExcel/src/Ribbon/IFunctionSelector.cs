using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Executable command interface for showing a dialog where a function
    /// is selected.
    /// </summary>
    public interface IFunctionSelector: ICommand
    {
        /// <summary>
        /// The chosen index into NamesList is read once IsSelected is true.
        /// </summary>
        bool IsSelected { get; }
        string[] NamesList { get; }
        SelectionMode NamesListSelectionMode { get; }
        int SelectedName { get; }
    }
}
