/*
 * Range helpers for Excel interop that the live-link core builds through the service builder,
 * which supplies the constants and access to the active workbook and sheet. Named ranges are found
 * by scanning the workbook's Names collection and filtering by prefix. A name whose reference no
 * longer resolves is skipped everywhere through TryGetNameRefersToRange, and
 * RemoveInvalidLiveLinkNamedRanges deletes such names. Link comments are parsed as property text
 * whose startrange, endrange and namedrange entries lead back to ranges. Multi-area selections are
 * measured by their bounding box over the areas' rows and columns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Ranges of the active workbook and the add-in's named ranges (the ones whose name starts
    /// with the prefix of the constants), as the link comments refer to them.
    /// </summary>
    public class ExcelRangeUtilCore : IExcelRangeUtilCore
    {
        protected IConstants _Constants;
        protected IExcelActive _Active;

        /// <summary>
        /// For a subclass that sets _Constants and _Active itself.
        /// </summary>
        protected ExcelRangeUtilCore()
        {
        }

        public ExcelRangeUtilCore(ICoreServiceBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }
            _Constants = builder.CreateConstants();
            _Active = builder.CreateExcelActive();
        }

        /// <summary>
        /// A single block has one area, while a multi-selection such as A1:B2,D5 has two.
        /// </summary>
        private IEnumerable<Range> AreasOf(Range range)
        {
            return range.Areas.Cast<Range>();
        }

        public int BoundingNumberOfColumns(Range range)
        {
            var areas = AreasOf(range).ToList();
            // Width of the bounding box over all areas. For A1:B2 and D5, the column ends are 1 +
            // 2 = 3 and 4 + 1 = 5 and the lowest start is 1, so the width is 5 - 1 = 4.
            return areas.Max(a => a.Column + a.Columns.Count) - areas.Min(a => a.Column);
        }

        public int BoundingNumberOfRows(Range range)
        {
            var areas = AreasOf(range).ToList();
            // Same for rows: for A1:B2 and D5, the row ends are 3 and 6 and the lowest start is 1,
            // so the height is 6 - 1 = 5.
            return areas.Max(a => a.Row + a.Rows.Count) - areas.Min(a => a.Row);
        }

        public bool CheckEmpty(int nrows, int ncols)
        {
            // The block starts at the active cell, whatever selection surrounds it.
            return IsEmpty(_Active.GetActiveCell(), nrows, ncols);
        }

        private IEnumerable<Name> LiveLinkNames(Workbook workbook)
        {
            return GetNamedRange(workbook, name => name.StartsWith(_Constants.NameRangePrefix));
        }

        public void ClearAllLiveLinkNamedRanges()
        {
            // The names are gathered into a list first, so deleting them does not disturb the scan
            // of the workbook's Names.
            foreach (var name in LiveLinkNames(_Active.GetActiveWorkbook()).ToList())
            {
                name.Delete();
            }
        }

        public void ClearLiveLinkNamedRanges(Range range)
        {
            RemoveIntersectingNamedRanges(_Active.GetActiveWorkbook(), range);
        }

        public string CreateNameForRange(Workbook activeWorkbook, string nameRangePrefix)
        {
            var names = GetNamedRange(activeWorkbook, name => name.StartsWith(nameRangePrefix)).Select(name => name.Name).ToList();
            // Numbers come from the trailing digits of every name that starts with the prefix. For
            // prefix P with padding 3 and existing names P001 and P003, the next free number is 2
            // and the new name is P002.
            return nameRangePrefix + PadNumber(GetNextFreeNumber(names));
        }

        /// <summary>
        /// The block that the link comment on the range's first cell covers, else the range.
        /// </summary>
        public Range GetCommentRange(Range range)
        {
            // The comment is read from the computed top-left cell, which for a multi-area range
            // can lie outside every area.
            var cell = GetTopLeftCell(range);
            if (cell.Comment == null)
            {
                return range;
            }
            // A comment that lacks either startrange or endrange gives null, and the range itself
            // is returned.
            return GetRangeFromComment(cell.Comment.Text()) ?? range;
        }

        /// <summary>
        /// The last cell of a header row written from the range.
        /// </summary>
        public string GetEndRange(string[] data, Range range)
        {
            // For four header strings starting at C2, the offset is 3 columns, so the end cell is
            // $F$2. The address is absolute because only the reference style is passed.
            return range.Offset[0, data.Length - 1].Address[XlReferenceStyle.xlA1];
        }

        public string GetEndRange<T>(T[][] data, Range range, bool includerowheader)
        {
            // Rows are counted from the range itself, and columns follow the longest row. For
            // example, three rows of at most four values from A1 end at D3 without the row header
            // and at D4 with it.
            var rows = includerowheader ? data.Length : data.Length - 1;
            var cols = data.Length == 0 ? 0 : data.Max(row => row.Length) - 1;
            return range.Offset[rows, cols].Address[XlReferenceStyle.xlA1];
        }

        /// <summary>
        /// The value cell of the table row, among the numberOfRows below the range, whose name or
        /// value is the expression; null if none is.
        /// </summary>
        public Range GetExpressionRange(Range range, string expression, int numberOfRows)
        {
            // The search starts one row below the range, so the range's own row is never matched,
            // and the first match wins.
            for (var i = 1; i <= numberOfRows; i++)
            {
                var name = range.Offset[i, 0];
                var value = range.Offset[i, 1];
                // Text is the displayed text, so a number shown as 1.50 matches "1.50" but not
                // "1.5".
                if ((string)value.Text == expression || (string)name.Text == expression)
                {
                    return value;
                }
            }
            return null;
        }

        public IEnumerable<Comment> GetIntersectingComments(Range range)
        {
            var comments = new List<Comment>();
            // Every comment on the range's sheet is tested, and a comment's Parent is the cell it
            // is attached to.
            foreach (Comment comment in range.Worksheet.Comments)
            {
                if (GetIntersection((Range)comment.Parent, range) != null)
                {
                    comments.Add(comment);
                }
            }
            return comments;
        }

        public IEnumerable<string> GetIntersectingNamedRanges(Range range)
        {
            var names = new List<string>();
            foreach (var name in LiveLinkNames(_Active.GetActiveWorkbook()))
            {
                Range named;
                if (TryGetNameRefersToRange(name, out named) && GetIntersection(named, range) != null)
                {
                    names.Add(name.Name);
                }
            }
            return names;
        }

        /// <summary>
        /// The cells both ranges hold, or null when they share none or lie on different sheets.
        /// </summary>
        public Range GetIntersection(Range range1, Range range2)
        {
            // The sheet check comes first because Excel's Intersect fails for ranges on different
            // sheets. When the ranges share no cells, Intersect itself returns null.
            if (range1 == null || range2 == null || range1.Worksheet.Name != range2.Worksheet.Name)
            {
                return null;
            }
            return range1.Application.Intersect(range1, range2);
        }

        public Range GetNamedRange(string name)
        {
            // The name must match exactly and exist in the active workbook. A name whose reference
            // cannot be read as a range counts as missing.
            foreach (Name n in _Active.GetActiveWorkbook().Names)
            {
                Range range;
                if (n.Name == name && TryGetNameRefersToRange(n, out range))
                {
                    return range;
                }
            }
            return null;
        }

        public IEnumerable<Name> GetNamedRange(Workbook workbook, Func<string, bool> predicate)
        {
            var names = new List<Name>();
            foreach (Name name in workbook.Names)
            {
                if (predicate(name.Name))
                {
                    names.Add(name);
                }
            }
            return names;
        }

        public Range GetNamedRangeFromComment(string comment)
        {
            // namedrange holds the name of a range, whereas startrange and endrange hold
            // addresses.
            var name = new PropertiesUtil(comment).Get("namedrange");
            return string.IsNullOrEmpty(name) ? null : GetNamedRange(name);
        }

        public Range[] GetNamedRangeRanges()
        {
            var ranges = new List<Range>();
            foreach (var name in LiveLinkNames(_Active.GetActiveWorkbook()))
            {
                Range range;
                if (TryGetNameRefersToRange(name, out range))
                {
                    ranges.Add(range);
                }
            }
            return ranges.ToArray();
        }

        /// <summary>
        /// The smallest number from 1 on that no name ends with.
        /// </summary>
        public int GetNextFreeNumber(List<string> names)
        {
            var taken = new HashSet<int>();
            foreach (var name in names)
            {
                int number;
                // Takes the trailing digits: for P012 they are 012, which parses as 12. A name
                // without trailing digits, or with more digits than an int holds, adds nothing. If
                // 1, 2 and 4 are taken, the loop below stops at 3.
                var digits = new string(name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
                if (int.TryParse(digits, out number))
                {
                    taken.Add(number);
                }
            }
            var next = 1;
            while (taken.Contains(next))
            {
                next++;
            }
            return next;
        }

        /// <summary>
        /// The block from the comment's start range to its end range, on the active sheet.
        /// </summary>
        public Range GetRangeFromComment(string comment)
        {
            var props = new PropertiesUtil(comment);
            var start = props.Get("startrange");
            var end = props.Get("endrange");
            if (string.IsNullOrEmpty(start) || string.IsNullOrEmpty(end))
            {
                return null;
            }
            // The addresses are resolved on the sheet that the active-Excel service returns, not
            // on the sheet that holds the comment.
            return _Active.GetOrAddActiveSheet().Range[start, end];
        }

        public Range GetStartRangeFromComment(string comment)
        {
            var start = new PropertiesUtil(comment).Get("startrange");
            return string.IsNullOrEmpty(start) ? null : _Active.GetOrAddActiveSheet().Range[start];
        }

        public Range GetTopLeftCell(Range range)
        {
            var areas = AreasOf(range).ToList();
            // The row and column minima are taken separately, so for areas B1 and A2 the result is
            // A1, a cell in neither area.
            return (Range)range.Worksheet.Cells[areas.Min(a => a.Row), areas.Min(a => a.Column)];
        }

        public bool HasMoreThanOneColumn(Range range)
        {
            return BoundingNumberOfColumns(range) > 1;
        }

        public bool HasMoreThanOneColumn(IEnumerable<Range> range)
        {
            // True when any range spans several columns by itself, or when the ranges start in
            // different columns, as single cells A1 and B5 do.
            return range.Any(HasMoreThanOneColumn) || range.Select(r => r.Column).Distinct().Count() > 1;
        }

        public bool HasMoreThanOneRow(Range range)
        {
            return BoundingNumberOfRows(range) > 1;
        }

        public bool HasMoreThanOneRow(IEnumerable<Range> range)
        {
            // True when any range spans several rows by itself, or when the ranges start in
            // different rows, so single cells A1 and A3 count as more than one row.
            return range.Any(HasMoreThanOneRow) || range.Select(r => r.Row).Distinct().Count() > 1;
        }

        public bool HasNamedRange(string name)
        {
            return GetNamedRange(name) != null;
        }

        /// <summary>
        /// Whether the nrows by ncols cells from the range's first cell hold no value.
        /// </summary>
        public bool IsEmpty(Range rng, int nrows, int ncols)
        {
            for (var i = 0; i < nrows; i++)
            {
                for (var j = 0; j < ncols; j++)
                {
                    object value = rng.Offset[i, j].Value2;
                    // A value that converts to an empty string counts as empty, as a missing value
                    // does.
                    if (value != null && value.ToString() != "")
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public bool IsEqualRange(Range r1, Range r2)
        {
            // Ranges are compared by sheet name and absolute A1 address, so the same address on a
            // sheet with a different name is a different range.
            return r1 != null && r2 != null && r1.Worksheet.Name == r2.Worksheet.Name &&
                   r1.Address[XlReferenceStyle.xlA1] == r2.Address[XlReferenceStyle.xlA1];
        }

        public string PadNumber(int number)
        {
            // For example, 7 with padding 3 gives 007, and numbers wider than the padding stay as
            // they are.
            return number.ToString().PadLeft(_Constants.NameRangePadding, '0');
        }

        public virtual string Range2String(Range range)
        {
            // Returns relative addresses, such as A1:B2 rather than $A$1:$B$2. A null range gives
            // an empty string.
            return range == null ? "" : range.Address[false, false, XlReferenceStyle.xlA1];
        }

        public void RemoveIntersectingNamedRanges(Workbook activeWorkbook, Range newrange)
        {
            // Every prefixed name that overlaps newrange by at least one cell is deleted, not only
            // names that equal it.
            foreach (var name in GetNamedRange(activeWorkbook, n => n.StartsWith(_Constants.NameRangePrefix)).ToList())
            {
                Range named;
                if (TryGetNameRefersToRange(name, out named) && GetIntersection(named, newrange) != null)
                {
                    name.Delete();
                }
            }
        }

        public void RemoveInvalidLiveLinkNamedRanges(Names names)
        {
            var invalid = new List<Name>();
            foreach (Name name in names)
            {
                Range range;
                // Invalid here means that the name's reference can no longer be read as a range,
                // for example after its cells have been deleted.
                if (name.Name.StartsWith(_Constants.NameRangePrefix) && !TryGetNameRefersToRange(name, out range))
                {
                    invalid.Add(name);
                }
            }
            // Deleting after the loop keeps the Names collection unchanged while it is being
            // enumerated.
            invalid.ForEach(name => name.Delete());
        }

        public void SetNamedRange(string name, Range range)
        {
            _Active.GetActiveWorkbook().Names.Add(name, range);
        }

        /// <summary>
        /// The range an address names on the sheet, or null if it names none.
        /// </summary>
        public Range String2Range(string str, Worksheet worksheet)
        {
            try
            {
                // A malformed address makes Range throw; the error goes to the debug output and
                // the caller gets null.
                return worksheet.Range[str];
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return null;
            }
        }

        public bool TryGetNameRefersToRange(Name name, out Range range)
        {
            try
            {
                // Reading RefersToRange throws for names that refer to constants, formulas or
                // broken references, and all of these count as having no range.
                range = name.RefersToRange;
                return range != null;
            }
            catch (Exception)
            {
                range = null;
                return false;
            }
        }

        public Range Union(Range range1, Range range2)
        {
            // A null side is simply dropped, so callers can start from null and add ranges one at
            // a time.
            if (range1 == null)
            {
                return range2;
            }
            if (range2 == null)
            {
                return range1;
            }
            return range1.Application.Union(range1, range2);
        }

        public void UpdateNamedRange(Worksheet activeWorksheet, string name, Range range, string end)
        {
            // The name is defined over the block that runs from range to the end address on the
            // given sheet.
            _Active.GetActiveWorkbook().Names.Add(name, activeWorksheet.Range[range, end]);
        }
    }
}
