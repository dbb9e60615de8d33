/*
 * Declares the range and named-range helpers used on Excel cells. It restates every member of
 * IExcelRangeUtilCore instead of inheriting them. It adds members that classify a comment by
 * DefinitionTypes, collect the ranges of a kind, prompt for a range through a form and list
 * LiveLink names in a workbook.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
	/// <summary>
	/// With no inheritance between this interface and IExcelRangeUtilCore, an object can stand in
	/// for both only if its class implements both.
	/// </summary>
	public interface IExcelRangeUtil
	{
		DefinitionTypes GetCommentType(Comment comment);

		/// <summary>
		/// HasDefinitionTypes and GetDefinitionTypeRanges take the same enum that GetCommentType
		/// returns, so a kind read from one comment can be used to query all ranges of that kind.
		/// </summary>
		bool HasDefinitionTypes(DefinitionTypes definitionKind);

		Range[] GetDefinitionTypeRanges(DefinitionTypes definitionKind);

		Range[] GetOtherDefinitionTypeRanges();

		void ClearLiveLinkNamedRangesFromActiveSelection();

		Range DoSelect(string title, string prompt, string defaulttext, Form form);

		/// <summary>
		/// GetEndRange has three overloads here, for a string array, a rectangular string array and
		/// a generic jagged array; only the two 2-D forms take includerowheader.
		/// </summary>
		string GetEndRange(string[,] data, Range range, bool includerowheader);

		IEnumerable<Name> GetLiveLinkNamedRanges(Workbook workbook);

		int BoundingNumberOfColumns(Range range);

		int BoundingNumberOfRows(Range range);

		bool CheckEmpty(int nrows, int ncols);

		void ClearAllLiveLinkNamedRanges();

		void ClearLiveLinkNamedRanges(Range range);

		string CreateNameForRange(Workbook activeWorkbook, string nameRangePrefix);

		Range GetCommentRange(Range range);

		string GetEndRange(string[] data, Range range);

		string GetEndRange<T>(T[][] data, Range range, bool includerowheader);

		Range GetExpressionRange(Range range, string expression, int numberOfRows);

		IEnumerable<Comment> GetIntersectingComments(Range range);

		IEnumerable<string> GetIntersectingNamedRanges(Range range);

		Range GetIntersection(Range range1, Range range2);

		Range GetNamedRange(string name);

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

		bool IsExternType(Comment comment);

		string PadNumber(int number);

		string Range2String(Range range);

		void RemoveIntersectingNamedRanges(Workbook activeWorkbook, Range newrange);

		void RemoveInvalidLiveLinkNamedRanges(Names names);

		void SetNamedRange(string name, Range range);

		Range String2Range(string str, Worksheet worksheet);

		/// <summary>
		/// Follows the Try pattern: the bool says whether the name resolved, and the range comes
		/// back through the out parameter.
		/// </summary>
		bool TryGetNameRefersToRange(Name name, out Range range);

		Range Union(Range range1, Range range2);

		void UpdateNamedRange(Worksheet activeWorksheet, string name, Range range, string end);
	}
}
