using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Cells, comments, frames and pictures of the active sheet. A link cell is one whose comment
    /// starts with "RENNETOR"; its kind (Parameters, Variables, Model, ...) follows that word.
    /// </summary>
    public class ExcelUtilCore : IExcelUtilCore
    {
        protected readonly IConstants _Constants;
        protected readonly IExcelActive _Active;
        protected readonly IExcelRangeUtilCore _RangeUtil;

        public ExcelUtilCore(ICoreServiceBuilder builder)
        {
            if (builder == null)
            {
                throw new ArgumentNullException("builder");
            }
            _Constants = builder.CreateConstants();
            _Active = builder.CreateExcelActive();
            _RangeUtil = builder.CreateExcelRangeUtilCore();
        }

        private static bool IsLiveLinkComment(string text)
        {
            return text != null && text.StartsWith("RENNETOR");
        }

        /// <summary>
        /// Places a picture with its top left corner on the cell at row and column.
        /// </summary>
        public Shape AddPicture(string fileName, MsoTriState state, MsoTriState state2, int row, int column, int height, int width)
        {
            var sheet = _Active.GetOrAddActiveSheet();
            var cell = (Range)sheet.Cells[row, column];
            return sheet.Shapes.AddPicture(fileName, state, state2, (float)cell.Left, (float)cell.Top, width, height);
        }

        public void AutoWidth(Range range, int nrows, int ncols)
        {
            range.Resize[nrows, ncols].Columns.AutoFit();
        }

        public void ClearCells(Range range)
        {
            range.ClearContents();
        }

        /// <summary>
        /// Removes the link comments (not the user's own) of the cells of the range.
        /// </summary>
        public void ClearLiveLinkComments(Range range)
        {
            DeleteComments(_RangeUtil.GetIntersectingComments(range).Where(comment => IsLiveLinkComment(comment.Text())).ToList());
        }

        public void DeleteComments(IEnumerable<Comment> comments)
        {
            foreach (var comment in comments.ToList())
            {
                comment.Delete();
            }
        }

        public int ExcelMajorVersion()
        {
            return int.Parse(ExcelVersion().Split('.')[0]);
        }

        public string ExcelVersion()
        {
            return _Active.GetActiveWorkbook().Application.Version;
        }

        /// <summary>
        /// The offset from the range's first cell, going down, of the first empty cell.
        /// </summary>
        public int FindEmpty(Range range)
        {
            var i = 0;
            while (!string.IsNullOrWhiteSpace(GetCell(range.Offset[i, 0])))
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// The cell of the active sheet that holds the model's link, or null.
        /// </summary>
        public Range FindModelCell(bool doSelect)
        {
            foreach (var cell in GetLinkCells(_Active.GetOrAddActiveSheet()))
            {
                if (new PropertiesUtil(GetComment(cell)).GetKind() == "Model")
                {
                    if (doSelect)
                    {
                        cell.Select();
                    }
                    return cell;
                }
            }
            return null;
        }

        public string GetCell(Range range)
        {
            return (string)((Range)range.Cells[1, 1]).Text;
        }

        public string GetCell(Worksheet workSheet, int i, int j)
        {
            return GetCell((Range)workSheet.Cells[i, j]);
        }

        /// <summary>
        /// The cell's number, NaN when it holds none.
        /// </summary>
        public double GetCellDouble(Worksheet workSheet, int i, int j)
        {
            object value = ((Range)workSheet.Cells[i, j]).Value2;
            return value is double ? (double)value : double.NaN;
        }

        public string[] GetCells(Range range)
        {
            var texts = new List<string>();
            foreach (Range cell in range)
            {
                texts.Add((string)cell.Text);
            }
            return texts.ToArray();
        }

        /// <summary>
        /// The text of the comment of the range's first cell, or null.
        /// </summary>
        public string GetComment(Range range)
        {
            var comment = ((Range)range.Cells[1, 1]).Comment;
            return comment == null ? null : comment.Text();
        }

        public Range[] GetLinkCells(Worksheet workSheet)
        {
            var cells = new List<Range>();
            foreach (Comment comment in workSheet.Comments)
            {
                if (IsLiveLinkComment(comment.Text()))
                {
                    cells.Add((Range)comment.Parent);
                }
            }
            return cells.ToArray();
        }

        /// <summary>
        /// The parameter table links among the ranges, or all the others.
        /// </summary>
        public Range[] GetLinks(Range[] ranges, bool parameterLinks)
        {
            return ranges.Where(range =>
            {
                var kind = new PropertiesUtil(GetComment(range)).GetKind();
                return (kind == "Parameters" || kind == "Parameter") == parameterLinks;
            }).ToArray();
        }

        public void InsertData<T>(Range range, T[][] val, Worksheet worksheet, int headerLine, int colnum, int rownum)
        {
            for (var i = 0; i < val.Length; i++)
            {
                for (var j = 0; j < val[i].Length; j++)
                {
                    worksheet.Cells[rownum + headerLine + i, colnum + j] = val[i][j];
                }
            }
        }

        public void InsertHeader(string[] header, Worksheet activeWorkSheet, int colnum, int rownum, bool bold)
        {
            for (var j = 0; j < header.Length; j++)
            {
                var cell = (Range)activeWorkSheet.Cells[rownum, colnum + j];
                cell.Value2 = header[j];
                cell.Font.Bold = bold;
            }
        }

        public bool Is64bit()
        {
            return Environment.Is64BitProcess;
        }

        /// <summary>
        /// Removes the link comments of the block from the range to the end cell.
        /// </summary>
        public void RemoveIntersectingComments(Range range, string end)
        {
            ClearLiveLinkComments(range.Worksheet.Range[range, end]);
        }

        /// <summary>
        /// Colours the font by a colour name (blue, red, ...).
        /// </summary>
        public void SetColor(Range range, string color)
        {
            range.Font.Color = ColorTranslator.ToOle(Color.FromName(color));
        }

        public void SetComment(Range range, string comment)
        {
            var cell = (Range)range.Cells[1, 1];
            if (cell.Comment != null)
            {
                cell.ClearComments();
            }
            cell.AddComment(comment);
        }

        /// <summary>
        /// The skeleton's places: the link text, the model's file, when that file changed, when
        /// this was written, then the named range, its start and end cells and the header flag.
        /// </summary>
        public void SetCommentModel(Range range, IRennetorModelService rennetorModelService, string commentSkeleton, string comment,
            string namedRange, string startRange, string endRange, string includeHeader = "yes")
        {
            var fileName = rennetorModelService.Model.getFilePath() ?? "";
            var modified = File.Exists(fileName) ? File.GetLastWriteTime(fileName).ToString() : "";
            SetComment(range, string.Format(commentSkeleton, comment, fileName, modified, DateTime.Now,
                namedRange, startRange, endRange, includeHeader));
        }

        /// <summary>
        /// A frame around the nrows by ncols cells from the range's first cell.
        /// </summary>
        public void SetFrame(Range range, int nrows, int ncols)
        {
            var block = ((Range)range.Cells[1, 1]).Resize[nrows, ncols];
            foreach (var edge in new[] { XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeBottom, XlBordersIndex.xlEdgeRight })
            {
                block.Borders[edge].LineStyle = XlLineStyle.xlContinuous;
                block.Borders[edge].Weight = XlBorderWeight.xlMedium;
            }
        }
    }
}
