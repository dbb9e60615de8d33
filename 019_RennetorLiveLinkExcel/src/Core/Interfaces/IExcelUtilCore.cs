/*
 * Declares the Excel helpers the add-in works through: reading cells as text or numbers, writing
 * headers and jagged data arrays, formatting ranges with colours, frames and column widths,
 * inserting pictures, and handling cell comments, including ones built from a model service.
 * Callers pass Interop Range, Worksheet and Comment objects directly, so implementations work on
 * live Excel COM objects. It also reports the Excel version and whether the process is 64-bit.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IExcelUtilCore {
        Shape AddPicture(string fileName, MsoTriState state, MsoTriState state2, int row, int column, int height,
            int width);

        void AutoWidth(Range range, int nrows, int ncols);
        void ClearCells(Range range);
        void ClearLiveLinkComments(Range range);
        void DeleteComments(IEnumerable<Comment> comments);
        int ExcelMajorVersion();
        string ExcelVersion();
        int FindEmpty(Range range);
        Range FindModelCell(bool doSelect);
        string GetCell(Range range);
        /// <summary>
        /// One overload reads a cell as text from a range; this one reads it by the indices i and j
        /// on a worksheet.
        /// </summary>
        string GetCell(Worksheet workSheet, int i, int j);
        double GetCellDouble(Worksheet workSheet, int i, int j);
        string[] GetCells(Range range);
        string GetComment(Range range);
        Range[] GetLinkCells(Worksheet workSheet);
        Range[] GetLinks(Range[] ranges, bool parameterLinks);
        void InsertData<T>(Range range, T[][] val, Worksheet worksheet, int headerLine, int colnum, int rownum);

        void InsertHeader(string[] header, Worksheet activeWorkSheet, int colnum, int rownum,
            bool bold);

        bool Is64bit();
        void RemoveIntersectingComments(Range range, string end);
        void SetColor(Range range, string color);
        void SetComment(Range range, string comment);

        /// <summary>
        /// includeHeader is a string, not a bool, and callers that omit it pass "yes".
        /// </summary>
        void SetCommentModel(Range range, IRennetorModelService rennetorModelService, string commentSkeleton, string comment,
            string namedRange, string startRange, string endRange, string includeHeader = "yes");

        void SetFrame(Range range, int nrows, int ncols);
    }
}
