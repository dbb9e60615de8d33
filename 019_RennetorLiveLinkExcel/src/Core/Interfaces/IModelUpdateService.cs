/*
 * Takes an Excel range and runs the main model update for it.
 */
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IModelUpdateService {
        void UpdateMain(Range range);
    }
}
