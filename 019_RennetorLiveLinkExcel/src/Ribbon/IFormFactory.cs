using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Interface for a factory creating a dialog.
    /// </summary>
    public interface IFormFactory<T> where T : Form
    {
        /// <summary>
        /// Creates the dialog.
        /// </summary>
        T Create();
    }
}
