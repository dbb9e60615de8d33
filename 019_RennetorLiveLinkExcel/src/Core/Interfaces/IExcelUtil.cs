using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    /// <summary>
    /// Interface for excel util functionality for interfaceing with excel
    /// </summary>
    public interface IExcelUtil : System.IDisposable {
        /// <summary>
        /// Writes values, comments, frames and pictures into Excel cells.
        /// </summary>
        void ClearLiveLinkCommentsFromActiveSelection(); 

        void ClearStatus();


        /// <summary>
        /// Returns the double value in the defined range, double.NaN if there is none
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        double GetCellDouble(Range range);

        void Internationalization();

        Workbook OpenWorkBook(string fileName);

        /// <summary>
        /// Writes the header and values starting at the range, adds the comment and draws a frame
        /// when useFrame is true.
        /// </summary>
        void SetCells(Range range, string[] header, double[][] val, string comment, bool useFrame);

        void SetCells(string[] header, double[][] val, string comment, bool useFrame);

        void SetCells(string[] header, string comment, bool useFrame);

        void SetCells(string[] header, string[,] strs, string comment, bool useFrame);

        void SetCells(string[] header, string[][] strs, string comment, bool useFrame);

        void SetCells(Range range, string[] header, string[,] strs, string comment, bool useFrame);

        /// <summary>
        /// Writes a model comment built from the skeleton with its named range, start and end
        /// cells.
        /// </summary>
        void SetCommentModel(Range range, Interfaces.IRennetorModelService rennetorModelService, string commentSkeleton, string comment, string namedRange, string startRange, string endRange, string includeHeader = "yes");

        void SetCommentModel(Range range, string comment);

        void SetCommentModel(
            Range range, string comment, string namedRange, string startRange, string endRange, string includeHeader = "yes");

        void SetStatus(string txt);

        void SetThumbnailDefaults(Shape shape);

        void UpdateFileNameComment(string fileName);

        /// <summary>
        /// Reports whether more than one of the ranges links a parameter.
        /// </summary>
        bool HasMultipleParameterLinks(Range[] ranges);
 
        Range[] GetParameterLinks(Range[] ranges);

        Range[] GetNonParameterLinks(Range[] ranges);

        /// <summary>
        /// Adds a picture at the given row and column with the given size.
        /// </summary>
        Shape AddPicture(string fileName, MsoTriState state, MsoTriState state2, int row, int column, int height, int width);

        /// <summary>
        /// Fits column widths over nrows by ncols cells from the range.
        /// </summary>
        void AutoWidth(Range range, int nrows, int ncols);

        void ClearCells(Range range);

        void ClearLiveLinkComments(Range range);

        void DeleteComments(IEnumerable<Comment> comments);

        /// <summary>
        /// Returns the major version of the excel in use.
        /// </summary>
        /// <returns></returns>
        int ExcelMajorVersion();

        /// <summary>
        /// Returns the excel version as a string for instance "14.0"
        /// </summary>
        /// <returns></returns>
        string ExcelVersion();

        /// <summary>
        /// Search the cells of a range and stop at the first empty one. It returns the index of the first empty cell
        /// </summary>
        /// <param name="range">The range to search</param>
        /// <returns></returns>
        int FindEmpty(Range range);

        /// <summary>
        /// Finds a model cell, if doSelect is true it selects that cell.
        /// </summary>
        /// <param name="doSelect">If true the found cell is selected.</param>
        /// <returns>The found range</returns>
        Range FindModelCell(bool doSelect);

        string GetCell(Range range);

        /// <summary>
        /// Reads a cell by row i and column j.
        /// </summary>
        string GetCell(Worksheet workSheet, int i, int j);

        double GetCellDouble(Worksheet workSheet, int i, int j);

        string[] GetCells(Range range);

        string GetComment(Range range);

        Range[] GetLinkCells(Worksheet workSheet);

        /// <summary>
        /// Filters the ranges to parameter links or to non-parameter links by the flag.
        /// </summary>
        Range[] GetLinks(Range[] ranges, bool parameterLinks);

        /// <summary>
        /// Inserts a header with all items in the array horizontal in the first row of the range. If there are more than two columns the lines are merged
        /// </summary>
        /// <param name="header">The array with the strings</param>
        /// <param name="activeWorkSheet">The worksheet to use </param>
        /// <param name="colnum">Number of columns</param>
        /// <param name="rownum">Number of rows</param>
        /// <param name="bold">Should the text be bold or not</param>
        void InsertHeader(string[] header, Worksheet activeWorkSheet, int colnum, int rownum, bool bold);


        /// <summary>
        /// Inserts data and column and row headers if the headerLine is true
        /// </summary>
        /// <param name="range">The range to insert from </param>
        /// <param name="val">The data</param>
        /// <param name="worksheet">The worksheet to use</param>
        /// <param name="headerLine">Should row and column headers be inserted </param>
        /// <param name="colnum">Number of columns</param>
        /// <param name="rownum">Number of rows</param>
        void InsertData<T>(Range range, T[][] val, Worksheet worksheet, int headerLine, int colnum, int rownum);

        /// <summary>
        /// Reports whether the operating system is 64-bit.
        /// </summary>
        bool Is64bit();

        /// <summary>
        /// Removes comments that overlap the range up to the given end cell.
        /// </summary>
        void RemoveIntersectingComments(Range range, string end);

        /// <summary>
        /// Sets the color of the font
        /// </summary>
        /// <param name="range">The range to set</param>
        /// <param name="color">The named color eg. blue</param>
        void SetColor(Range range, string color);

        /// <summary>
        /// Sets the comment text on the range.
        /// </summary>
        void SetComment(Range range, string comment);
    
        /// <summary>
        /// Sets a frame around the range given the number of rows and columns
        /// </summary>
        /// <param name="range">The range around which the frame is located</param>
        /// <param name="nrows">The number of rows in the range</param>
        /// <param name="ncols">The number of colmns in the range</param>
        void SetFrame(Range range, int nrows, int ncols);
    }
}
