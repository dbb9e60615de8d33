using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    /// <summary>
    /// Removes the add-in's links (comments and named ranges) from a range; exposed to COM.
    /// </summary>
    [ComVisible(true)]
    public interface IBreakLinkService
    {
        void ClearComment(Range range);
        void ClearNamedRange(Range range);
    }
}
