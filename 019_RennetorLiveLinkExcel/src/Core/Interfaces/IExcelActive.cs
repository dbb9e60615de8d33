/*
 * Gives access to Excel's active workbook, worksheet, cell and selection, and returns the active
 * cell's comment as a string.
 */
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IExcelActive
    {
         Range GetActiveCell();
         string GetActiveCellComment();
         Worksheet GetActiveSheet();
          Workbook GetActiveWorkbook();
          Worksheet GetOrAddActiveSheet();
         Range GetActiveSelection();
 
    }
}
