using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;


namespace Rennetor.LiveLink.Excel.Ribbon
{
    using Excel = Microsoft.Office.Interop.Excel;

    public class ExcelRangeUtil : ExcelRangeUtilCore, IExcelRangeUtil
    {
        #region Constructor

        private readonly IExcelAddinSettings _Settings;
        private readonly IRibbonServiceBuilder _Builder;

        public ExcelRangeUtil(IRibbonServiceBuilder ribbonServiceBuilder, IExcelAddinSettings settings)
        {
            _Builder = ribbonServiceBuilder ?? throw new ArgumentNullException(nameof(ribbonServiceBuilder));
            _Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            // These helpers come from the builder, so the base class members are set before any
            // method runs.
            _Constants = _Builder.CreateConstants();
            _Active = _Builder.CreateExcelActive();
        }
        #endregion

        public string GetEndRange(string[,] data, Excel.Range range, bool includerowheader)
        {
            // Without a row header the first data row sits on the start cell, so the offset is one
            // less than the row count; e.g. a 3x4 array from A1 gives D3, or D4 with the header
            // row.
            var rows = includerowheader ? data.GetLength(0) : data.GetLength(0) - 1;
            // Columns always start on the start cell, so the last column is offset by the column
            // count minus one.
            var cols = data.GetLength(1) - 1;
            Excel.Range offsetRange = range.Offset[rows, cols];
            return offsetRange.Address[XlReferenceStyle.xlA1];
        }

        /// <summary>
        /// "include any liveLinkRange which is a named range, or has LiveLink named tags" in 
        /// Add Link and Add All local links and plots to Microsoft Excel®
        /// </summary>
        /// <param name="workbook"></param>
        /// <returns></returns>
        public IEnumerable<Excel.Name> GetLiveLinkNamedRanges(Excel.Workbook workbook)
        {
            var namedRanges = new List<Excel.Name>();
            string prefix = _Constants.NameRangePrefix;
            // Only names whose text begins with the add-in prefix are kept; the comparison is
            // case-sensitive and culture-sensitive.
            namedRanges =  GetNamedRange(workbook, ((string x) => x.StartsWith(prefix))).ToList();
            return namedRanges;
        }

       /// <summary>
       /// A plain substring test, so the tag matches anywhere in the comment text.
       /// </summary>
       public bool IsExternType(Excel.Comment comment) => comment.Text().Contains("type=extern");

        /// <summary>
        /// Format a range as a string.
        /// In European settings this function uses semicolon instead of comma as list separator. 
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public override string Range2String(Excel.Range range)
        {
            if (range == null)
            {
                return "";
            }
            var addr = (string)range.Address[false, false, Excel.XlReferenceStyle.xlA1];
            var sep = _Settings.ExcelListSeparator;
            // Only the first character of the configured separator is used, so the setting must be
            // non-empty or this throws.
            var sepChar = sep[0];
            // Comma-separated multi-area addresses are rewritten with the user's list separator,
            // e.g. "A1:B2,D4" becomes "A1:B2;D4" when the separator is ";".
            if(addr.Contains(",") && sep != ",")
            {
                addr = addr.Replace(',', sepChar);
            }
            return addr;          
        }
        #region Selections

        /// <summary>
        /// Move the palette OFF to the side while we query the user for a range.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="prompt"></param>
        /// <param name="defaulttext"></param>
        /// <returns></returns>
        public Excel.Range DoSelect(string title, string prompt, string defaulttext, Form form)
        {
            object selection = null;
            var pos = form.Location;
            try
            {
                // The form is pushed far off screen rather than hidden so its size and state stay
                // intact; the finally block puts it back at the saved position even if the input
                // box throws.
                form.Location = new System.Drawing.Point(-3000, pos.Y);//ugly seems the only way to avoid a restore problem
                var workbook = _Active.GetActiveWorkbook();
                var app = workbook.Application;
                // Type 8 asks the input box to return a cell reference, so a successful pick comes
                // back as a Range object.
                selection = app.InputBox(prompt, title, defaulttext, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 8);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
            }
            finally
            {
                form.Location = pos;
            }

            //selects overlapping the call form are glitchy, so we moved the form, and restore the position.
            if (selection == null || selection is bool)
            {
                //User clicked cancel
                return null;
            }
            return (Excel.Range)selection;
        }


        /// <summary>
        /// Call ClearLiveLinkNamedRanges() on the selected cells
        /// </summary>
        public void ClearLiveLinkNamedRangesFromActiveSelection()
        {
            var selection = _Active.GetActiveSelection();
            // Clearing starts from the range returned for the comment on the active selection, not
            // from the selection itself.
            var startRange = GetCommentRange(selection);
            ClearLiveLinkNamedRanges(startRange);
        }

        public Excel.Range[] GetOtherDefinitionTypeRanges()
        {
            return GetDefinitionTypeRanges(DefinitionTypes.AnyVariablesOrFunctions);
        }

        public Excel.Range[] GetDefinitionTypeRanges(DefinitionTypes definitionKind)
        {
            var ranges =  GetRanges(definitionKind);
            // GetRanges is a lazy iterator over live comments; materialising it here reads the
            // sheet once, at the time of the call.
            return ranges.ToArray();//define on custom type eval eagerly.
        }

        /// <summary>
        /// This function reads all Comments in the current worksheet, retreiving 
        /// the comments identifying entities like Variables.
        /// </summary>
        /// <param name="definitionKind"></param>
        /// <returns></returns>
        private IEnumerable<Excel.Range> GetRanges(DefinitionTypes definitionKind)
        {

            // This may add a sheet when none is active, so even a query can change the workbook.
            var activeSheet = _Active.GetOrAddActiveSheet();
            var comments = activeSheet.Comments;
            // Every comment on the active sheet is parsed; comments whose kind matches none of the
            // cases are skipped, and the parent cell is yielded.
            foreach (Excel.Comment comment in comments)
            {
                var props = new PropertiesUtil(comment.Text());
                switch (definitionKind)
                {
                    case DefinitionTypes.Variables:
                        if (props.Kind == "Variable" || props.Kind == "Variables")//special case which include counts OR the attribute final Variable(s)
                        {
                            yield return comment.Parent;
                        }
                        break;

                    case DefinitionTypes.Functions:
                        if (props.Kind == "Function")
                        {
                            yield return comment.Parent;
                        }
                        break;

                    case DefinitionTypes.AnyVariablesOrFunctions:
                        if (props.Kind == "Variable" || props.Kind == "Variables" || props.Kind == "Function")//special case which include counts OR the attribute final Variable(s)
                        {
                            yield return comment.Parent;
                        }
                        break;

                    default:
                        //E.g. when DefinitionType.Undefined
                        break;
                }
            }
        }

        public bool HasDefinitionTypes(DefinitionTypes definitionKind)
        {
            // Any stops at the first match, so only as many comments are parsed as needed.
            var any = GetRanges(definitionKind).Any();//linq extension on IEnumerable defn                
            return any;
        }

        public DefinitionTypes GetCommentType(Excel.Comment comment)
        {
            // Any kind not listed below, including a missing one, stays Undefined.
            var commentType = DefinitionTypes.Undefined;
            var props = new PropertiesUtil(comment.Text());
            // Singular and plural kinds are treated alike; a Parameter becomes ResultsParameters
            // only when results is exactly "true", otherwise Parameters.
            if (props.Kind == "Parameter" || props.Kind == "Parameters")
            {
                if (props.Values.ContainsKey("results") && props.Values["results"] == "true")
                {
                    commentType = DefinitionTypes.ResultsParameters;
                }
                else
                {
                    commentType = DefinitionTypes.Parameters;
                }
            }
            else if (props.Kind == "Variable" || props.Kind == "Variables")//special case which include counts OR the attribute final Variable(s)
            {
                commentType = DefinitionTypes.Variables;
            }
            else if (props.Kind == "Function")
            {
                commentType = DefinitionTypes.Functions;
            }
            return commentType;
        }
        #endregion
    }


}
