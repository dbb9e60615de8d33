/*
 * Declares the core Excel range operations: size and emptiness checks, and intersection, union and
 * equality of ranges. It also covers converting between ranges and strings, and creating, finding,
 * updating and removing named ranges, including ones read from comment text.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    /// <summary>
    /// All methods that has something to do with Excel range (excel cells)
    /// </summary>
    ///
    public interface IExcelRangeUtilCore
    {
        int BoundingNumberOfColumns(Range range);

        int BoundingNumberOfRows(Range range);

        bool CheckEmpty(int nrows, int ncols);

        void ClearAllLiveLinkNamedRanges();

        void ClearLiveLinkNamedRanges(Range range);

        /// <summary>
        /// CreateNameForRange takes both the workbook and the name prefix as arguments.
        /// GetNextFreeNumber works from a list of existing names, and PadNumber formats an int as a
        /// string.
        /// </summary>
        string CreateNameForRange(Workbook activeWorkbook, string nameRangePrefix);

        Range GetCommentRange(Range range);

        string GetEndRange(string[] data, Range range);

        string GetEndRange<T>(T[][] data, Range range, bool includerowheader);

        Range GetExpressionRange(Range range, string expression, int numberOfRows);

        IEnumerable<Comment> GetIntersectingComments(Range range);

        IEnumerable<string> GetIntersectingNamedRanges(Range range);

        Range GetIntersection(Range range1, Range range2);

        Range GetNamedRange(string name);

        /// <summary>
        /// This overload filters a workbook's Name objects with a string predicate and returns a
        /// sequence of Names, not a single Range.
        /// </summary>
        IEnumerable<Name> GetNamedRange(Workbook workbook, Func<string, bool> predicate);

        Range GetNamedRangeFromComment(string comment);

        Range[] GetNamedRangeRanges();

        int GetNextFreeNumber(List<string> names);

        Range GetRangeFromComment(string comment);

        Range GetStartRangeFromComment(string comment);

        Range GetTopLeftCell(Range range);

        bool HasMoreThanOneColumn(Range range);

        bool HasMoreThanOneColumn(IEnumerable<Range> range);

        bool HasMoreThanOneRow(Range range);

        bool HasMoreThanOneRow(IEnumerable<Range> range);

        bool HasNamedRange(string name);

        bool IsEmpty(Range rng, int nrows, int ncols);

        bool IsEqualRange(Range r1, Range r2);

        string PadNumber(int number);

        string Range2String(Range range);

        void RemoveIntersectingNamedRanges(Workbook activeWorkbook, Range newrange);

        void RemoveInvalidLiveLinkNamedRanges(Names names);

        void SetNamedRange(string name, Range range);

        /// <summary>
        /// String2Range is the reverse of Range2String and needs the Worksheet that the text is
        /// resolved against.
        /// </summary>
        Range String2Range(string str, Worksheet worksheet);

        bool TryGetNameRefersToRange(Name name, out Range range);

        Range Union(Range range1, Range range2);

        void UpdateNamedRange(Worksheet activeWorksheet, string name, Range range, string end);
    }
}
