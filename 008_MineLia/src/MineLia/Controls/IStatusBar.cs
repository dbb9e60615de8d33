using MineLia.Data;
using RallaVik;

namespace MineLia.Controls
{
    /// <summary>
    /// The status bar of the desktop's main window.
    /// </summary>
    public interface IStatusBar : IStatusBarBase
    {
        /// <summary>
        /// Shows the connection, memory and progress parts the data asks for.
        /// </summary>
        void Update(StatusBarData data);
    }
}
