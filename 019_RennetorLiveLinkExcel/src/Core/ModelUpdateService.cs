/*
 * Pushes values edited in Excel back into a RENNETOR model, starting from a single cell whose
 * comment begins with "RENNETOR". UpdateMain parses that comment through the shared properties
 * helper and sends the cell to a handler for its kind. The handler for function features reads
 * fixed cell offsets below or beside the link cell. The handler for parameter tables writes every
 * row into the model parameters, marks expressions that fail to parse with cell comments, keeps a
 * workbook name pointing at the table and rewrites the header comment. The handler for variables
 * walks the linked rows below the cell. The same properties helper is reassigned by several
 * handlers, so what it holds depends on which handler ran last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using VelteLix;
using Rennetor.LiveLink.Excel.Core.Util;
using Microsoft.Office.Interop.Excel;
using Communication;
using Range = Microsoft.Office.Interop.Excel.Range;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// Collaborators are all built once by the core service builder in the constructor, and the
    /// flags given there stay fixed for the life of the instance.
    /// </summary>
    public class ModelUpdateService : IModelUpdateService
    {
        #region Fields

        private readonly ICoreServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly IDataFormatter _Formatter = new DataFormatter();
        private IExcelUtilCore _ExcelUtil;
        private readonly IExcelRangeUtilCore _ExcelRangeUtil;
        private readonly IExcelActive _Active;
        private IDialogService _Dialog;
        /// <summary>
        /// Shared, mutable parser of link comments; UpdateParameters, UpdateVariables and
        /// AddOrUpdateNamedRange overwrite its Property, so a caller must reload it before reading
        /// it again.
        /// </summary>
        private readonly IPropertiesUtil _PropertiesUtil;
        private readonly ILocalisationResolver _Localisation;
        private readonly IConstants _Constants;
        /// <summary>
        /// Resolves a function feature from a tag that contains no dot.
        /// </summary>
        private readonly IRennetorModelFunction _Function;
        /// <summary>
        /// When true, parameter tables are written into the model's result parameters instead of
        /// its ordinary parameters.
        /// </summary>
        private readonly bool _Results;
        private readonly bool _SetFrames;
        /// <summary>
        /// Header comment written back onto a parameter table after each update.
        /// </summary>
        private readonly string _ParameterCommentSkeleton;
        #endregion

        #region Constructors

        /// <summary>
        /// Only the builder and the model service are null-checked; the builder is expected to
        /// return usable collaborators, and the localisation resolver keeps the language that was
        /// current at construction.
        /// </summary>
        public ModelUpdateService(ICoreServiceBuilder coreServiceBuilder, IRennetorModelService rennetorModelService, bool setFrames, bool parameterSplitValue, bool results = false)
        {
            if (coreServiceBuilder == null)
                throw new ArgumentNullException("coreServiceBuilder");
            if (rennetorModelService == null)
                throw new ArgumentNullException("rennetorModelService");
            _Builder = coreServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _SetFrames = setFrames;
            _Results = results;
            // With parameterSplitValue true and results false this yields "RENNETOR
            // Parameters\ntype=all\nsplit=on\nresults=false".
            _ParameterCommentSkeleton = string.Format("RENNETOR Parameters\ntype=all\nsplit={0}\nresults={1}",
                                                      parameterSplitValue ? "on" : "off", results ? "true" : "false");
            _Localisation = _Builder.CreateLocalisationResolver(_Builder.CurrentLanguage);
            _ExcelUtil = _Builder.CreateExcelUtilCore();
            _Dialog = _Builder.CreateDialogService();
            _PropertiesUtil = _Builder.CreatePropertyUtil();
            _Active = _Builder.CreateExcelActive();
            _Constants = _Builder.CreateConstants();
            _ExcelRangeUtil = _Builder.CreateExcelRangeUtilCore();
            _Function = _Builder.CreateRennetorModelFunction(_RennetorModelService);
        }

        #endregion

        #region Methods

        public virtual void UpdateMain(Range range)
        {
            var comment = _ExcelUtil.GetComment(range);
            // Only cells whose comment starts with "RENNETOR" are treated as links; any other cell
            // just shows a message.
            if (comment == null || !comment.StartsWith("RENNETOR"))
            {
                Debug.WriteLine("No RENNETOR comment found at this location");
                _Dialog.ShowMessageBox(_Localisation.LocalizeError("No_Link_to_RENNETOR_data_is_found_at_this_location"),
                                        @"RENNETOR", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The handlers for functions and single variables read "tag" and "type" from this same
            // parsed comment, so it has to be loaded before the switch.
            _PropertiesUtil.Property = comment;
            switch (_PropertiesUtil.GetKind())
            {
                // A model link needs no update, so nothing is done.
                case "Model":
                    break;
                case "Function":
                    UpdateFunction(range, _PropertiesUtil, _SetFrames);
                    break;
                case "Variables":
                    UpdateVariables(range, _SetFrames);
                    break;
                case "Variable":
                    UpdateVariable(range, _PropertiesUtil);
                    break;
                case "Parameters":
                    UpdateParameters(range, _SetFrames);
                    break;
                default:
                    // An unrecognised kind is only written to the debug output and the user gets
                    // no message.
                    Debug.WriteLine("Unknown type: {0}", _PropertiesUtil.GetKind());
                    break;
            }
        }

        /// <summary>
        /// Writes one feature of a model function from cells next to the link cell, using the "tag"
        /// and "type" values already parsed from the link comment.
        /// </summary>
        protected virtual void UpdateFunction(Range range, IPropertiesUtil property, bool setFrame)
        {
            var active = _Active.GetActiveSheet();
            var c = range.Column;
            var r = range.Row;

            var str = property.Get("tag");
            FunctionFeature f;
            // A dotted tag names the function and the feature directly and splits at the first
            // dot, so "f1.step" resolves to func("f1").feature("step").
            if (str.Contains('.'))
            {
                var dot = str.IndexOf('.');
                f = _RennetorModelService.Model.func(str.Substring(0, dot)).feature(str.Substring(dot + 1));
            }
            else
            {
                f = _Function.GetFunctionFeature(str);
            }
            switch (property.Get("type"))
            {
                // Subtype, mean and spread are read from the three rows below, one column to the
                // right; any subtype other than "normal" or "uniform" leaves the feature
                // untouched.
                case "Random":
                    var subtype = _ExcelUtil.GetCell(active, r + 1, c + 1);
                    var mean = _ExcelUtil.GetCell(active, r + 2, c + 1);
                    var expr = _ExcelUtil.GetCell(active, r + 3, c + 1);
                    if (subtype == "normal")
                    {
                        f.set("type", subtype);
                        f.set("mean", mean);
                        f.set("normalsigma", expr);
                    }
                    if (subtype == "uniform")
                    {
                        f.set("type", subtype);
                        f.set("mean", mean);
                        f.set("uniformrange", expr);
                    }
                    break;
                // Six consecutive rows below, one column to the right, hold location, from, to,
                // smoothing switch, smoothing value and derivative order; the switch is true only
                // for the exact text "on".
                case "Step":
                    var loc = _ExcelUtil.GetCell(active, r + 1, c + 1);
                    var lfrom = _ExcelUtil.GetCell(active, r + 2, c + 1);
                    var lto = _ExcelUtil.GetCell(active, r + 3, c + 1);
                    var lsmoothactive = _ExcelUtil.GetCell(active, r + 4, c + 1);
                    var lsmooth = _ExcelUtil.GetCell(active, r + 5, c + 1);
                    var derorder = _ExcelUtil.GetCell(active, r + 6, c + 1);

                    f.set("location", loc);
                    f.set("from", lfrom);
                    f.set("to", lto);
                    f.set("smoothactive", lsmoothactive == "on");
                    f.set("smooth", lsmooth);
                    f.set("ncontder", derorder);
                    break;
                case "Analytic":
                    // The expression is the displayed text of the cell directly to the right on
                    // the same row, not the cell's underlying value.
                    string cellExpr = ((Range)active.Cells[r, c + 1]).Text;
                    f.set("expr", cellExpr);
                    if (setFrame)
                        _ExcelUtil.SetFrame(range, 1, 2);
                    break;
                // Rows below the link cell are counted until the first blank in the link column,
                // up to 999 rows; with 3 filled rows the result is a 3x2 table of the displayed
                // texts and a 4-row by 2-column frame.
                case "Interpolation":
                    var n = 0;
                    for (var row = 1; row < 1000; row++)
                    {
                        string v = ((Range)active.Cells[r + row, c]).Text;
                        if (v == null || v.Trim().Length == 0)
                            break;
                        n++;
                    }
                    // An empty table leaves the feature unchanged and draws no frame.
                    if (n == 0)
                        return;
                    var data = new string[n][];
                    for (var jj = 0; jj < n; jj++)
                    {
                        data[jj] = new string[2];
                        data[jj][0] = ((Range)active.Cells[r + jj + 1, c]).Text;
                        data[jj][1] = ((Range)active.Cells[r + jj + 1, c + 1]).Text;
                    }
                    f.set("table", data);
                    if (setFrame)
                        _ExcelUtil.SetFrame(range, n + 1, 2);
                    break;
            }
        }
        
        // Feature
        protected virtual void UpdateParameters(Range range, bool setFrames)
        {
            // Collects up to 1000 parameter rows below the header cell into name, value and
            // description columns, checks for duplicate names and passes the table to
            // UpdateParamTable.
            var ws = _Active.GetOrAddActiveSheet();
            var c = range.Column;
            var r = range.Row;
            const int nrowmax = 1000;
            var nrows = 0;
            var paramstable = new string[nrowmax, 3];
            var expressionError = new List<List<string>>();
            var ncols = 0;

            // The split setting comes from the header cell's own comment, not from the flag given
            // to the constructor.
            _PropertiesUtil.Property = (_ExcelUtil.GetComment(range));
            if (_PropertiesUtil.Get("split") == "on")
            {
                Debug.WriteLine("split=on");
                // In split layout the columns are name, value, unit and description at offsets 0
                // to 3; six is the frame width used for this layout.
                ncols = 6;
                for (nrows = 0; nrows < nrowmax; nrows++)
                {
                    // Reading stops at the first row whose name cell is blank, so nrows counts the
                    // contiguous rows only.
                    string n = ((Range)ws.Cells[r + nrows + 1, c]).Text;
                    if (n == null || n.Trim().Length == 0)
                        break;
                    paramstable[nrows, 0] = _ExcelUtil.GetCell(ws, r + nrows + 1, c);

                    var uex = _ExcelUtil.GetCell(ws, r + nrows + 1, c + 2); // The unit
                    
                    // When the unit cell is blank, the value is taken as it stands.
                    if (uex.Trim().Length == 0)
                    {
                        // Normal case 
                        paramstable[nrows, 1] = _ExcelUtil.GetCell(ws, r + nrows + 1, c + 1);
                    }
                    else
                    {
                        // Unit case
                        Range range1 = ws.Cells[r + nrows + 1, c + 1];
                        if (range1.Comment != null)
                        {
                            var s = range1.Comment.Text();
                            var cnst = _Constants.ParameterExpressionError.Substring(0,
                                                                           _Constants.ParameterExpressionError.Count() -
                                                                           4);
                            // A value cell already marked by an earlier parse-error comment is
                            // recorded as name, the value "1" and the description, for the merge
                            // further down.
                            if (s.StartsWith(cnst))
                            {
                                var lst = new List<string>();
                                lst.Add(_ExcelUtil.GetCell(ws, r + nrows + 1, c));
                                lst.Add("1");
                                lst.Add(_ExcelUtil.GetCell(ws, r + nrows + 1, c + 3));
                                expressionError.Add(lst);
                            }
                        }
                        var ex = _ExcelUtil.GetCell(ws, r + nrows + 1, c + 1);
                        var e = string.Format("{0}[{1}]", ex, uex);
                        var parts = _Formatter.GetValueAndUnit(e);
                        if (string.IsNullOrWhiteSpace(parts[1]))
                            e = ex;
                        paramstable[nrows, 1] = e;
                    }
                    paramstable[nrows, 2] = _ExcelUtil.GetCell(ws, r + nrows + 1, c + 3);
                }
            }
            else
            {
                Debug.WriteLine("split=off");
                // In the non-split layout the first three columns are copied unchanged as name,
                // value and description.
                ncols = 4;
                for (nrows = 0; nrows < nrowmax; nrows++)
                {
                    string n = ((Range)ws.Cells[r + nrows + 1, c]).Text;
                    if (n == null || n.Trim().Length == 0)
                        break;
                    for (var column = 0; column < 3; column++)
                        paramstable[nrows, column] = _ExcelUtil.GetCell(ws, r + nrows + 1, c + column);
                }
            }
            
            //  Search for duplicate parameters.
            var dups = new List<string>();
            // A name is reported once for every repeat after its first appearance, so a name
            // appearing three times is listed twice.
            var map = new HashSet<string>();
            for (var i = 0; i < nrows; i++)
            {
                if (map.Contains(paramstable[i, 0]))
                    dups.Add(paramstable[i, 0]);
                else
                    map.Add(paramstable[i, 0]);
            }
            if (dups.Count > 0)
            {
                var message = string.Format("{0}: {1}",
                                            _Localisation.LocalizeError("The_following_parameter_names_are_duplicated"),
                                            string.Join(", ", dups));
                // The user may go on with the duplicates; Cancel stops before anything is written
                // to the model.
                _Dialog.ShowMessageBox(message, @"RENNETOR", MessageBoxButtons.OKCancel,
                                        MessageBoxIcon.Exclamation);

                // Continue with procedure?
                if (_Dialog.MessageBoxDialogResult == DialogResult.Cancel)
                    return;
            }

            // Merge math and unit where math is wrong.

            if (expressionError.Count > 0)
            {
                // The rows flagged earlier come first, followed by every non-blank row of the
                // table, so a flagged name is first set with "1" and then again with its own value
                // from the sheet.
                for (var i = 0; i < nrowmax; i++)
                {
                    if (string.IsNullOrWhiteSpace(paramstable[i, 0]))
                        continue;
                    var row = new List<string>();
                    row.Add(paramstable[i, 0]);
                    row.Add(paramstable[i, 1]);
                    row.Add(paramstable[i, 2]);
                    expressionError.Add(row);
                }
                var pt = new string[expressionError.Count, 3];
                for (var i = 0; i < expressionError.Count; i++)
                {
                    for (var j = 0; j < 3; j++)
                        pt[i, j] = expressionError[i][j];
                }
                paramstable = pt;
            }
            // nrows and ncols still describe the layout on the sheet and are used for the range
            // addresses and the frame.
            UpdateParamTable(_RennetorModelService, _ParameterCommentSkeleton, paramstable, range, nrows, ncols);
            // The frame covers the header row plus all data rows, so 3 parameters in split layout
            // give a 4-row by 6-column frame.
            if (setFrames)
                _ExcelUtil.SetFrame(range, nrows + 1, ncols);
        }

        /// <summary>
        /// Updates each row below the header whose comment parses to kind "Variable", stopping at
        /// the first row with no comment or with another kind.
        /// </summary>
        protected virtual void UpdateVariables(Range range, bool setFrame)
        {
            var ws = _Active.GetOrAddActiveSheet();
            var iColumn = range.Column;
            var iRow = range.Row;

            var rowNumber = 1;
            while (true)
            {
                var comment = _ExcelUtil.GetComment((Range)ws.Cells[iRow + rowNumber, iColumn]);
                // rowNumber starts at 1 and ends one past the last variable row, so with 3
                // variables it is 4, which is the header plus the rows as the frame height.
                if (comment == null || comment == "")
                    break;
                _PropertiesUtil.Property = comment;
                if (_PropertiesUtil.GetKind() != "Variable")
                    break;

                // The tag comes from each row's own comment, so different rows may target
                // different model variables.
                DoUpdateVariable(ws, _PropertiesUtil.Get("tag"), iRow + rowNumber, iColumn);
                rowNumber++;
            }

            if (setFrame)
                _ExcelUtil.SetFrame(range, rowNumber, 3);
        }

        /// <summary>
        /// Updates a single variable row; props must already hold the link cell's parsed comment.
        /// </summary>
        protected virtual void UpdateVariable(Range range, IPropertiesUtil props)
        {
            var ws = _Active.GetOrAddActiveSheet();
            var c = range.Column;
            var r = range.Row;

            var name = props.Get("tag");
            DoUpdateVariable(ws, name, r, c);
        }

        /// <summary>
        /// Clears comments on the value cells (one column right, rows 1 to nrows below the header)
        /// whose text starts with the error template minus its last four characters.
        /// </summary>
        protected virtual void RemoveErrorComments(Range range, int nrows)
        {
            Debug.Assert(range != null, "range != null");
            var cnst = _Constants.ParameterExpressionError.Substring(0,
                                                                       _Constants.ParameterExpressionError.Count() -
                                                                       4);
            for (var ix = 1; ix <= nrows; ix++)
            {
                var anrange = range.Offset[ix, 1];
                if (anrange != null && anrange.Comment != null &&
                    anrange.Comment.Text().StartsWith(cnst))
                    anrange.ClearComments();
            }
        }

        /// <summary>
        /// For each expression that failed to parse, a comment built from the error template
        /// replaces any existing comment on the cell that GetExpressionRange finds for it;
        /// expressions with no matching cell are skipped.
        /// </summary>
        protected virtual void AddErrorComments(List<string> expressionError, Range range, int nrows)
        {
            Debug.Assert(range != null, "range != null");
            for (var ix = 0; ix < expressionError.Count; ix++)
            {
                var cde = string.Format(_Constants.ParameterExpressionError, expressionError[ix]);
                var anrange = _ExcelRangeUtil.GetExpressionRange(range, expressionError[ix], nrows);
                if (anrange != null)
                {
                    if (anrange.Comment != null)
                        anrange.ClearComments();
                    anrange.AddComment(cde);
                }
            }
        }

        /// <summary>
        /// Writes each row as a value and a description into the chosen parameter set, then
        /// refreshes error comments, the workbook name and the header comment.
        /// </summary>
        protected virtual void UpdateParamTable(IRennetorModelService rennetorModelService,
                                                string commentSkeleton,
                                                string[,] paramsTable, Range range, int nrows, int ncols)
        {
            var errorString = "There was a problem parsing the following expressions: ";
            // A list of variable expressions that could not be parsed.
            var expressionError = new List<string>();
            // A bool storing the mathematical status of the parameters.
            var expressionStatus = true;
            // The result parameters are cast to ParamBase so that both choices share one variable
            // type.
            var ps = _Results? (ParamBase)rennetorModelService.Model.result().param() : rennetorModelService.Model.param();
            // Writing stops at the first row with a null name or at the end of the table.
            for (var i = 0; i < paramsTable.GetLength(0) && paramsTable[i, 0] != null; i++)
            {
                // A failure on one row does not stop the remaining rows; a later failure replaces
                // the message and expression list from an earlier one.
                try
                {
                    ps.set(paramsTable[i, 0], paramsTable[i, 1] ?? "");
                    ps.descr(paramsTable[i, 0], paramsTable[i, 2] ?? "");
                }
                catch (RallaVik.CsServerException e)
                {
                    Debug.WriteLine(string.Format("UpdateParamTable threw a CsServerException: {0} : {1}", e.MessageResource, e.Message));
                    expressionStatus = false;
                    var errorResolver = new CsServerExceptionInfoResolver(_Localisation);
                    errorString = errorResolver.GetCsServerExceptionMessage(e);
                    expressionError = errorResolver.GetErrorExpressions(e)
                        .ToList();
                }
            }

            // Remove parameter error cell comments:
            RemoveErrorComments(range, nrows);
            if (!expressionStatus)
            {
                // Add cell comments with expressions with parse errors.
                AddErrorComments(expressionError, range, nrows);
                // Show the error dialog:
                _Dialog.ShowErrorDialog(errorString);
            }
            
            // Top-left and bottom-right A1 addresses of the table; a header at B2 with 3 rows and
            // 4 columns gives an end cell offset by (3, 3), that is E5.
            var startRange = range.Address[XlReferenceStyle.xlA1, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing];
            var endRange = range.Offset[nrows, ncols - 1].Address[XlReferenceStyle.xlA1, Type.Missing,
                XlReferenceStyle.xlA1, Type.Missing, Type.Missing];

            // The name must be created or chosen before it can be redirected and before the header
            // comment records it.
            var nameOfNamedRange = AddOrUpdateNamedRange(range, startRange, endRange);
            UpdateReferredRange(nameOfNamedRange, startRange, endRange);

            // The header comment is rebuilt from the skeleton with the name and both corners, so
            // the next update finds the same named range.
            _ExcelUtil.SetCommentModel(range, _RennetorModelService,
                                       _Constants.RennetorModelAndRangeComment, commentSkeleton,
                                       nameOfNamedRange, startRange,
                                       endRange, "yes");
        }

        /// <summary>
        /// Finds the workbook name with the given text and, when its target cannot be read or its
        /// address differs from "start:end", adds it again pointing at the current table.
        /// </summary>
        protected virtual void UpdateReferredRange(string nameOfNamedRange, string startRange, string endRange)
        {
            try
            {
                var wb = _Active.GetActiveWorkbook();
                var ws = _Active.GetOrAddActiveSheet();
                var ns = wb.Names;
                var newRangeAdress = String.Format("{0}:{1}", startRange, endRange);
                foreach (Name n in ns)
                {
                    if (n.Name.Equals(nameOfNamedRange))
                    {
                        Range r = null;
                        _ExcelRangeUtil.TryGetNameRefersToRange(n, out r);
                        if (r == null || newRangeAdress != r.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1,
                                                              Type.Missing, Type.Missing))
                        {
                            var newRange = ws.Range[startRange, endRange];
                            var name = n.Name;
                            // Adding a name that already exists in Names gives it the new target.
                            ns.Add(name, newRange);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }

        }

        /// <summary>
        /// Returns the workbook name for the table: a new prefixed name when the header comment has
        /// none, otherwise the stored name.
        /// </summary>
        protected virtual string AddOrUpdateNamedRange(Range range, string startRange, string endRange)
        {
            Debug.Assert(!string.IsNullOrEmpty(startRange), "!String.IsNullOrEmpty(startrange)");
            Debug.Assert(!string.IsNullOrEmpty(endRange), "!String.IsNullOrEmpty(endrange)");

            var rangeComment = _ExcelUtil.GetComment(range);
            var localNameRange = string.Empty;
            var wb = _Active.GetActiveWorkbook();
            var ws = _Active.GetOrAddActiveSheet();
            // A header cell with no "namedrange" entry gets a fresh name bound to the table area.
            if (!rangeComment.Contains("namedrange"))
            {
                localNameRange = _ExcelRangeUtil.CreateNameForRange(wb, _Constants.NameRangePrefix);
                var newName = wb.Names;
                var newRange = ws.Range[startRange, endRange];
                newName.Add(localNameRange, newRange);
            }
            else
            {
                _PropertiesUtil.Property = rangeComment;
                localNameRange = _PropertiesUtil.Get("namedrange");
                var ranges = _ExcelUtil.GetLinkCells(ws);
                var closestRanges = _ExcelUtil.GetLinks(ranges, true);
                // Counts link cells on the sheet whose comments carry the same name; more than one
                // means another table shares it.
                var numDuplicatedRangeComment = 0;
                foreach (var r in closestRanges)
                {
                    var comment = _ExcelUtil.GetComment(r);
                    var props = new PropertiesUtil(comment);
                    var namedRange = props.Get("namedrange");
                    if (namedRange.Equals(localNameRange))
                    {
                        numDuplicatedRangeComment++;
                    }
                }
                {
                    // A shared name is replaced by a fresh one, so this table stops sharing it
                    // with the other table.
                    if (numDuplicatedRangeComment > 1)
                    {
                        localNameRange = _ExcelRangeUtil.CreateNameForRange(wb, _Constants.NameRangePrefix);
                        var newRange = ws.Range[startRange, endRange];
                        var newName = wb.Names;
                        newName.Add(localNameRange, newRange);
                    }
                }
            }
            return localNameRange;
        }

        /// <summary>
        /// Reads name, value and a third text from three adjacent cells and sets them on the model
        /// variable selected by tag.
        /// </summary>
        protected virtual void DoUpdateVariable(Worksheet aws, string tag, int rownum, int colnum)
        {
            string name = _Formatter.ObjectToString(((Range)aws.Cells[rownum, colnum]).Value2);

            object val = ((Range)aws.Cells[rownum, colnum + 1]).Value2;

            string e = _Formatter.ObjectToString(((Range)aws.Cells[rownum, colnum + 2]).Value2);

            // An empty value cell leaves the variable unchanged.
            if (val == null)
                return;

            // Only string and double values are passed on; Value2 values of any other type, such
            // as bool, are ignored.
            if (val is string)
                _RennetorModelService.Model.variable(tag).set(name, (string)val, e);
            if (val is double)
                _RennetorModelService.Model.variable(tag).set(name, (double)val, e);
        }

        #endregion
    }
}
