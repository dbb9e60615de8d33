using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// The active cell, sheet, workbook and selection of the Excel that runs the add-in: the one
    /// given, else the running Excel.
    /// </summary>
    public class ExcelActiveCore : IExcelActive
    {
        private readonly Application _Application;

        public ExcelActiveCore()
            : this((Application)Marshal.GetActiveObject("Excel.Application"))
        {
        }

        public ExcelActiveCore(Application application)
        {
            _Application = application;
        }

        public Range GetActiveCell()
        {
            return _Application.ActiveCell;
        }

        /// <summary>
        /// The text of the active cell's comment, or null when it has none.
        /// </summary>
        public string GetActiveCellComment()
        {
            var cell = GetActiveCell();
            return cell == null || cell.Comment == null ? null : cell.Comment.Text();
        }

        public Worksheet GetActiveSheet()
        {
            return _Application.ActiveSheet as Worksheet;
        }

        public Workbook GetActiveWorkbook()
        {
            return _Application.ActiveWorkbook;
        }

        public Worksheet GetOrAddActiveSheet()
        {
            if (_Application.ActiveWorkbook == null)
            {
                _Application.Workbooks.Add();
            }
            var sheet = GetActiveSheet();
            return sheet ?? (Worksheet)_Application.ActiveWorkbook.Worksheets.Add();
        }

        public Range GetActiveSelection()
        {
            return _Application.Selection as Range;
        }
    }
}
