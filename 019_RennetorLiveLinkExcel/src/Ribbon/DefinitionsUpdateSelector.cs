/*
 * Collects the parameter tables recorded in cell comments and shows a dialog where the user picks
 * which of them to update and whether to update variable and function definitions. Execute turns
 * each cell's comment into a display listing through GetRangeListing and builds ParamRanges and
 * RangeLookup from those listings. It then restores the previous choice from add-in settings and
 * opens DefinitionsUpdateForm with this object passed in. After OK, SelectedRange holds the chosen
 * cells and the choice is saved for the next run. Execute disposes its Excel helper when it
 * finishes, so each instance serves a single run.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using Rennetor.LiveLink.Excel.Ribbon.Properties;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
  using Excel = Microsoft.Office.Interop.Excel;
    /// <summary>
    /// Implements the IDefinitionsUpdateSelector interface.
    /// </summary>
    public class DefinitionsUpdateSelector : IDefinitionsUpdateSelector
    {
        #region Private Data Members

        private readonly IRibbonServiceBuilder _Builder;
        /// <summary>
        /// Not readonly because Execute disposes this helper and sets it to null in its finally
        /// block.
        /// </summary>
        private IExcelUtil _ExcelUtil;
        private readonly ILocalisationResolver _Localisation;
        private readonly IExcelActive _Active;
        private readonly IExcelRangeUtil _ExcelRange;
        /// <summary>
        /// Holds the dialog only inside Execute's using block.
        /// </summary>
        private DefinitionsUpdateForm _Form;
        /// <summary>
        /// Stores the previously chosen listings and the dialog position; it is saved after OK in
        /// Execute and on every DialogLocation set.
        /// </summary>
        private readonly ExcelAddinSettings _Settings;

        #endregion
    
        #region Public Properties

        public System.Drawing.Icon FormIcon
        {
            // link to our icon, based on a bitmap created dynamically
            get
            {
                // Builds a new Icon from the bitmap on every read.
                return System.Drawing.Icon.FromHandle(Resources.llexcel_dice.GetHicon());
            }
            }

        public string Title
        {
            get
            {
                // Like every localized label here, this falls back to an empty string when the
                // builder supplied no resolver, so callers never receive null.
                if (_Localisation != null)
                    return _Localisation.LocalizeAndCapitalize("Update_multiple", false);

                return string.Empty;
            }
        }

        // PARAMETERS

        public string ParameterRangesLabel
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Parameters");

                return string.Empty;
            }
        }

        /// <summary>
        /// The three tooltips start empty in the constructor, and Execute sets them only when a
        /// localisation resolver exists.
        /// </summary>
        public string ParamtersTooltip { get; private set; }

        public string OkButtonText
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Update");

                return string.Empty;
            }
        }

        public string CancelButtonText
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Cancel");

                return string.Empty;
            }
        }

        /// <summary>
        /// One listing per cell of Ranges that has one, in the order of Ranges; cells without a
        /// listing are skipped, and duplicate listings stay in the array.
        /// </summary>
        public string[] ParamRanges { get; set; }
    
        /// <summary>
        /// Indexes into ParamRanges; after Execute it always holds at least one entry.
        /// </summary>
        public int[] ParamRangesSelected { get; set; }
    
        // VARIABLES

        public string VariableDefinitionsLabel
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Variables");

                return string.Empty;
            }
        }
        
        public bool UpdateVariableDefinitions { get; set; }
    
        public string UpdateVariableDefinitionsText
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Update");

                return string.Empty;
            }
        }
        
        public bool UpdateVariableDefinitionsEnabled { get; set; }

        public string VariablesTooltip { get; private set; }

        // FUNCTIONS

        public string FunctionDefinitionsLabel
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Functions");

                return string.Empty;
            }
        }

        public bool UpdateFunctionDefinitions { get; set; }
  
        public string UpdateFunctionDefinitionsText
        {
            get
            {
                if (_Localisation != null)
                    return _Localisation.Localize("Update");

                return string.Empty;
            }
        }
       
        public bool UpdateFunctionDefinitionsEnabled { get; set; }   
    
        public string FunctionsTooltip { get; private set; }

        /// <summary>
        /// Set to true only when the dialog closes with OK.
        /// </summary>
        public bool IsSelected { get; set; } 

        /// <summary>
        /// The cells for the selected indexes, looked up by listing; when two cells share a
        /// listing, both indexes resolve to the first cell.
        /// </summary>
        public Excel.Range[] SelectedRange { get; set; }

        public Excel.Range[] Ranges { get; private set; }

        /// <summary>
        /// Maps each listing to the first cell in Ranges that produced it.
        /// </summary>
        public Dictionary<string, Excel.Range> RangeLookup { get; private set; }

        public IExcelRangeUtil RangeUtil
        {
            get { return _ExcelRange; }
        }

        #endregion

        #region Constructor

        public DefinitionsUpdateSelector(IRibbonServiceBuilder ribbonServiceBuilder, Excel.Range[] ranges)
        {
            // Both arguments are required, but an empty ranges array is accepted and simply yields
            // no parameter tables.
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (ranges == null) throw new ArgumentNullException("ranges");

            ParamtersTooltip = string.Empty;
            VariablesTooltip = string.Empty;
            FunctionsTooltip = string.Empty;

            _Builder = ribbonServiceBuilder;
            Ranges = ranges;
            _ExcelUtil = _Builder.CreateExcelUtil();
            _ExcelRange = _Builder.CreateExcelRangeUtil();            
            _Localisation = _Builder.CreateLocalisationResolver();
            _Active = _Builder.CreateExcelActive();
            _Settings = new ExcelAddinSettings();
        }
         
        #endregion
    
        public void Execute()
        {
            try
            {
                // Reset first so that a cancelled dialog or an exception leaves no stale selection
                // flag.
                IsSelected = false;

                // Populate the range list
                RangeLookup = new Dictionary<string, Excel.Range>();
                List<string> ranges = new List<string>();
                List<int> selectedRanges = new List<int>();
                // Counts only the cells that produce a listing, so it stays equal to that
                // listing's position in ParamRanges; for cells A (listing), B (none), C (listing),
                // C gets index 1.
                int index = 0;
                foreach (var cell in Ranges)
                {
                    // Get the metadata from the comment
                    string comment = _ExcelUtil.GetComment(cell);
                    string rangeListing = GetRangeListing(comment);

                    if (!string.IsNullOrWhiteSpace(rangeListing))
                    {
                        ranges.Add(rangeListing);

                        // A duplicate listing is still added to the list, but the lookup keeps the
                        // first cell.
                        if (!RangeLookup.ContainsKey(rangeListing))
                            RangeLookup.Add(rangeListing, cell);

                        // If we maintain a cache of ranges then add this range to the selected cache if it's within the cache
                        if (_Settings.SelectedParameterUpdateRanges != null && _Settings.SelectedParameterUpdateRanges.Contains(rangeListing))
                            selectedRanges.Add(index);

                        index++;
                    }
                }

                ParamRanges = ranges.ToArray();
                // When nothing in the saved settings matched, the first entry is preselected; this
                // includes a null cache and a workbook with no tables.
                ParamRangesSelected = (selectedRanges.Any() == false) ? new int[] { 0 } : selectedRanges.ToArray();
                
                // These flags come from the range utility alone and do not depend on Ranges.
                UpdateVariableDefinitionsEnabled = _ExcelRange.HasDefinitionTypes(DefinitionTypes.Variables);
                UpdateFunctionDefinitionsEnabled = _ExcelRange.HasDefinitionTypes(DefinitionTypes.Functions);

                if (_Localisation != null)
                {
                    // With exactly one table, the parameters tooltip stays empty.
                    if (ParamRanges.Count() != 1)
                        ParamtersTooltip = (ParamRanges.Count() > 1)
                            ? _Localisation.Localize("Multiple_parameter_tables_detected_Please_select_how_you_wish_to_update_the_RENNETOR_model")
                            : _Localisation.Localize("No_parameter_tables_detected");

                    VariablesTooltip = (UpdateVariableDefinitionsEnabled)
                        ? string.Empty
                        : _Localisation.Localize("No_variable_tables_detected");

                    FunctionsTooltip = (UpdateFunctionDefinitionsEnabled)
                        ? string.Empty
                        : _Localisation.Localize("No_function_tables_detected");
                }

                // Any result other than OK leaves IsSelected false and leaves the settings
                // untouched; the using block disposes the form in either case.
                using (_Form = new DefinitionsUpdateForm(this))
                {
                    if (_Form.ShowDialog() == DialogResult.OK)
                    {
                        IsSelected = true;
                        // Maps each chosen index back to its listing and then to its cell.
                        SelectedRange = ParamRangesSelected.Select(i => RangeLookup[ParamRanges[i]]).ToArray();

                        // Save the selected ranges 
                        _Settings.SelectedParameterUpdateRanges = new StringCollection();
                        // The listings are recomputed from each chosen cell's comment rather than
                        // copied from ParamRanges, so a shared listing is stored once for each
                        // index that resolved to the same cell.
                        _Settings.SelectedParameterUpdateRanges.AddRange(SelectedRange.Select(r =>
                        {
                            // Get the metadata from the comment
                            string comment = _ExcelUtil.GetComment(r);
                            return GetRangeListing(comment);

                        }).ToArray());
                        // Persisting here lets the next Execute preselect these tables.
                        _Settings.Save();
                    }
                }
            }
            finally
            {
                // Runs even if the form throws; setting the field to null prevents a second
                // dispose, and after this point HighlightSelectedRange can no longer read
                // comments.
                if (_ExcelUtil != null)
                {
                    _ExcelUtil.Dispose();
                    _ExcelUtil = null;
                }
            }
        }

        /// <summary>
        /// Example: StartRange "$B$2", EndRange "$D$10" and NamedRange "Params" give "B2:D10
        /// (Params)"; if either end is missing or empty, the result is an empty string, and such
        /// cells are skipped in Execute.
        /// </summary>
        public string GetRangeListing(string comment)
        {
            PropertiesUtil props = new PropertiesUtil(comment);
            string rangeName = string.Empty;
            string startRange = props.Get("StartRange");
            string endRange = props.Get("EndRange");

            if (!string.IsNullOrEmpty(startRange) && !string.IsNullOrEmpty(endRange))
            {
                endRange = endRange.Replace("$", "");
                startRange = startRange.Replace("$", "");
                string namedRange = props.Get("NamedRange");
                rangeName = string.Format("{0}:{1} ({2})", startRange, endRange, namedRange);
            }

            return rangeName;
        }

        /// <summary>
        /// Queries the range utility afresh on each call, using the same checks as Execute.
        /// </summary>
        public void SetOtherDefinitionTypesEnableStates(out bool hasVariables, out bool hasFunctions)
        {
            hasVariables = _ExcelRange.HasDefinitionTypes(DefinitionTypes.Variables);
            hasFunctions = _ExcelRange.HasDefinitionTypes(DefinitionTypes.Functions);
        }

        /// <summary>
        /// Requires SelectedRange to be set and _ExcelUtil to be not yet disposed by Execute;
        /// comments that resolve to no range are skipped, and since each Select replaces the
        /// previous one, only the last resolved range stays selected.
        /// </summary>
        public void HighlightSelectedRange()
        {
            foreach (var c in SelectedRange)
            {
                // Get the metadata from the comment
                string comment = _ExcelUtil.GetComment(c);
                var r = _ExcelRange.GetRangeFromComment(comment);
                r?.Select();
            }
        }
    
        public void DeHighlightRanges()
        {
            // Reselect the first cell in the active worksheet so the user does not have to click on it. 
            // Note ... if the ranges are being set by hand then they will still have to click on a cell.
            var worksheet = _Active.GetOrAddActiveSheet();
            // Moves the selection to A1 of the sheet returned by GetOrAddActiveSheet.
            var range = worksheet.Range["A1"];
            range.Select();
        }
    
        public System.Drawing.Point DialogLocation
        {
                get { return _Settings.DialogLocation; }
            // Each assignment writes the settings to storage immediately.
            set
            {
                    _Settings.DialogLocation = value;
                _Settings.Save();
            }
        }
    }
}
