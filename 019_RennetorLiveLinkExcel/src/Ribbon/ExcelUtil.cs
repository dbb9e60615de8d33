/*
 * Extends the shared Excel helper base with what the ribbon commands need to write into the
 * workbook. A family of SetCells overloads all convert their input to rows of objects and funnel
 * into one private writer; alongside them are comment helpers that stamp cells with the current
 * model's file and times, status bar control, thread culture setup and link lookups. The private
 * writer places an optional header and the data at the range's first cell, names the covered block
 * in the active workbook, records that name and block in the first cell's comment, then frames the
 * block and sizes its columns. The current model is read from the shared globals each time.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The add-in's Excel helper: Core's, plus the linked tables (header, data, named range, link
    /// comment, frame), the status bar and the model cell.
    /// </summary>
    public class ExcelUtil : ExcelUtilCore, IExcelUtil
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly IExcelAddinSettings _Settings;
        private readonly IExcelAddinGlobals _Globals;

        public ExcelUtil(IRibbonServiceBuilder builder, IExcelAddinSettings settings, IExcelAddinGlobals globals) : base(builder)
        {
            _Builder = builder;
            _Settings = settings;
            _Globals = globals;
        }

        /// <summary>
        /// Read through the globals on every use rather than held.
        /// </summary>
        private Application Application
        {
            get { return _Globals.ThisAddIn.Application; }
        }

        public void ClearLiveLinkCommentsFromActiveSelection()
        {
            ClearLiveLinkComments(_Active.GetActiveSelection());
        }

        public void SetStatus(string txt)
        {
            Application.StatusBar = txt;
        }

        public void ClearStatus()
        {
            // False hands the status bar back to Excel.
            Application.StatusBar = false;
        }

        public double GetCellDouble(Range range)
        {
            // Only the top-left cell is read, whatever the range's size. Value2 gives a double for
            // numbers, dates included as serial numbers; text, blanks and errors give NaN.
            object value = ((Range)range.Cells[1, 1]).Value2;
            return value is double ? (double)value : double.NaN;
        }

        /// <summary>
        /// Numbers are written and read with Excel's decimal and list separators.
        /// </summary>
        public void Internationalization()
        {
            // The current culture may be read-only, so a clone is changed and put back; the change
            // applies to this thread only.
            var culture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = _Settings.ExcelDecimalPointSeparator;
            culture.TextInfo.ListSeparator = _Settings.ExcelListSeparator;
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        public Workbook OpenWorkBook(string fileName)
        {
            return Application.Workbooks.Open(fileName);
        }

        public void SetCells(Range range, string[] header, double[][] val, string comment, bool useFrame)
        {
            // Every public overload ends in the private writer with one object array per row.
            SetCells(range, header, val.Select(row => row.Select(v => (object)v).ToArray()).ToArray(), comment, useFrame);
        }

        public void SetCells(string[] header, double[][] val, string comment, bool useFrame)
        {
            SetCells(_Active.GetActiveCell(), header, val, comment, useFrame);
        }

        public void SetCells(string[] header, string comment, bool useFrame)
        {
            // With no data rows, the named block is just the header row, or a single cell when
            // header is null.
            SetCells(_Active.GetActiveCell(), header, new object[0][], comment, useFrame);
        }

        public void SetCells(string[] header, string[,] strs, string comment, bool useFrame)
        {
            SetCells(_Active.GetActiveCell(), header, strs, comment, useFrame);
        }

        public void SetCells(string[] header, string[][] strs, string comment, bool useFrame)
        {
            SetCells(_Active.GetActiveCell(), header, strs.Select(row => row.Cast<object>().ToArray()).ToArray(), comment, useFrame);
        }

        public void SetCells(Range range, string[] header, string[,] strs, string comment, bool useFrame)
        {
            // Turns the two-dimensional array into one row array per first index; a 2 by 3 array
            // becomes 2 rows of 3 values.
            var rows = Enumerable.Range(0, strs.GetLength(0))
                .Select(i => Enumerable.Range(0, strs.GetLength(1)).Select(j => (object)strs[i, j]).ToArray())
                .ToArray();
            SetCells(range, header, rows, comment, useFrame);
        }

        /// <summary>
        /// The header (where there is one) and the rows from the range's first cell down, named
        /// LLfEx_nnnn, with the link comment on the first cell telling the name and the block.
        /// </summary>
        private void SetCells(Range range, string[] header, object[][] rows, string comment, bool useFrame)
        {
            var anchor = (Range)range.Cells[1, 1];
            var sheet = anchor.Worksheet;
            // 0 or 1; when present, the header takes the anchor row.
            var headerLines = header == null ? 0 : 1;
            if (header != null)
            {
                InsertHeader(header, sheet, anchor.Column, anchor.Row, true);
            }
            InsertData(anchor, rows, sheet, headerLines, anchor.Column, anchor.Row);

            // The block is at least one row and one column. Example: a 3-name header with 2 rows
            // of 3 values anchored at B2 gives nrows 3 and ncols 3, so the block ends at
            // Offset[2,2], which is D4, and the name covers B2:D4.
            var nrows = Math.Max(rows.Length + headerLines, 1);
            // DefaultIfEmpty(1) keeps Max from throwing when there are no rows.
            var ncols = Math.Max(header == null ? 0 : header.Length, rows.Select(row => row.Length).DefaultIfEmpty(1).Max());
            var startRange = anchor.Address[XlReferenceStyle.xlA1, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing];
            var endRange = anchor.Offset[nrows - 1, ncols - 1].Address[XlReferenceStyle.xlA1, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing];
            var workbook = _Active.GetActiveWorkbook();
            // A new name is created for each write, using the prefix from the constants.
            var name = _RangeUtil.CreateNameForRange(workbook, _Constants.NameRangePrefix);
            workbook.Names.Add(name, sheet.Range[startRange, endRange]);
            // The last argument records, as yes or no, whether the block begins with a header row.
            SetCommentModel(anchor, comment, name, startRange, endRange, header == null ? "no" : "yes");

            if (useFrame)
            {
                SetFrame(anchor, nrows, ncols);
            }
            AutoWidth(anchor, nrows, ncols);
        }

        public void SetCommentModel(Range range, string comment)
        {
            var model = _Globals.RennetorModels == null ? null : _Globals.RennetorModels.GetCurrentModel();
            if (model == null)
            {
                SetComment(range, comment);
                return;
            }
            // A model without a file path gives an empty path, and a path that does not exist on
            // disk gives an empty modification time.
            var fileName = model.Model.getFilePath() ?? string.Empty;
            var modified = File.Exists(fileName) ? File.GetLastWriteTime(fileName).ToString() : string.Empty;
            SetComment(range, string.Format(_Constants.RennetorModelComment, comment, fileName, modified, DateTime.Now));
        }

        public void SetCommentModel(Range range, string comment, string namedRange, string startRange, string endRange, string includeHeader = "yes")
        {
            var model = _Globals.RennetorModels == null ? null : _Globals.RennetorModels.GetCurrentModel();
            // Without a current model, the same comment format is filled with empty file and
            // modification fields.
            if (model != null)
            {
                SetCommentModel(range, model, _Constants.RennetorModelAndRangeComment, comment, namedRange, startRange, endRange, includeHeader);
                return;
            }
            SetComment(range, string.Format(_Constants.RennetorModelAndRangeComment, comment, string.Empty, string.Empty, DateTime.Now,
                namedRange, startRange, endRange, includeHeader));
        }

        /// <summary>
        /// A model's thumbnail is the sheet's "ModelImage", which the next model's replaces.
        /// </summary>
        public void SetThumbnailDefaults(Shape shape)
        {
            shape.Name = "ModelImage";
            shape.AlternativeText = "Model";
        }

        /// <summary>
        /// Points the model cell's comment at the model file.
        /// </summary>
        public void UpdateFileNameComment(string fileName)
        {
            // Leaves everything unchanged when no model cell is found.
            var cell = FindModelCell(false);
            if (cell == null)
            {
                return;
            }
            var modified = File.Exists(fileName) ? File.GetLastWriteTime(fileName).ToString() : string.Empty;
            SetComment(cell, string.Format(_Constants.RennetorModelComment, "RENNETOR Model", fileName, modified, DateTime.Now));
        }

        public bool HasMultipleParameterLinks(Range[] ranges)
        {
            // True only for two or more parameter links; one or none gives false.
            return GetParameterLinks(ranges).Length > 1;
        }

        public Range[] GetParameterLinks(Range[] ranges)
        {
            return GetLinks(ranges, true);
        }

        public Range[] GetNonParameterLinks(Range[] ranges)
        {
            return GetLinks(ranges, false);
        }

        /// <summary>
        /// Holds no resources of its own, so disposing does nothing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
