using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Executable command interface for showing a dialog where the derived value(s)
    /// are selected.
    /// </summary>
    public interface IDerivedValuesSelector: ICommand
    {
        /// <summary>
        /// Holds the selected derived values once IsSelected is true.
        /// </summary>
        IDialogProperties DialogProperties { get; }
        bool IsSelected { get; }
    }
}
