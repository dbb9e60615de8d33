namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using Rennetor.LiveLink.Excel.Core;

    /// <summary>
    /// The active cell, sheet, workbook and selection of the Excel that hosts the add-in.
    /// </summary>
    public class ExcelActive : ExcelActiveCore
    {
        public ExcelActive(IExcelAddinGlobals globals)
            : base((globals ?? throw new ArgumentNullException(nameof(globals))).ThisAddIn.Application)
        {
        }
    }
}
