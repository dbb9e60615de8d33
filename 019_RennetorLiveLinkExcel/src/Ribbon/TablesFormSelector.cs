/*
 * Lets the user choose one table from the model's results and records its tag. Execute loads each
 * table tag with a display name, preselects the first table and computes its size. If the active
 * cell's comment holds saved table properties, it preselects the saved tag instead, then shows
 * TablesForm. On OK the tag at the selected index becomes TableTag and IsSelected turns true. Tags
 * and TableNames are parallel arrays sharing TableNamesSelected as index, and the finally block
 * disposes the Excel utility, so each instance supports a single Execute.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using Rennetor.LiveLink.Excel.Ribbon.Properties;

namespace Rennetor.LiveLink.Excel.Ribbon
{
  using Excel = Microsoft.Office.Interop.Excel;
    /// <summary>
    /// This class selects the table
    /// It works with the corresponding Tables form instance
    /// to display a form with a table selector
    /// </summary>
    public class TablesFormSelector : ITablesFormSelector, ICommand
    {
        /// <summary>
        /// Raw table tags in model order; the entry at index i belongs to TableNames[i].
        /// </summary>
        private string[] Tags;
        private readonly IConstants _Constants;
        private TablesForm _Form;
        private readonly ILocalisationResolver _Localisation;
        private IExcelUtil _ExcelUtil;
        private readonly IExcelActive _Active;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly IRibbonServiceBuilder _Builder;
        private IDialogProperties _DialogProperties;

        public string FormText
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.LocalizeAndCapitalize("Tables",false);
                }
                return string.Empty;
            }
        }

        public string TableLabel
        {
            get
            {
                if (_Localisation != null)
                {
                    return string.Format("{0}:", _Localisation.Localize("Table_name"));
                }
                return string.Empty;
            }
        }
  
        public string SizeLabel
        {
            get
            {
                if (_Localisation != null)
                {
                    return string.Format("{0}:", _Localisation.Localize("Size"));
                }
                return string.Empty;
            }
        }
        
        public string OkButton
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.Localize("OK");
                }
                return string.Empty;
            }
        }
        public string CancelButtonText
        {
            get
            {
                if (_Localisation != null)
                {
                    return _Localisation.Localize("Cancel");
                }
                return string.Empty;
            }
        }

        public Icon FormIcon
        {
            get
            {
                return Icon.FromHandle(Resources.llexcel_dice.GetHicon());
            }
        }

        public string[] TableNames { get; private set; }
        /// <summary>
        /// Index into both Tags and TableNames; it is -1 when a saved tag is not among the current
        /// tags.
        /// </summary>
        public int TableNamesSelected { get; set; }
        public string TableTag { get; private set; }
        /// <summary>
        /// Text of the form "rows x columns", set only by RetrieveTableSize; null when no table
        /// with rows was measured.
        /// </summary>
        public string TableSize { get; private set; }
        
        public bool IsSelected { get; private set; }

        /// <summary>
        /// Create an instance of this class in order to retrieve the names, tags and data from the current model tables
        /// </summary>
        /// <param name="ribbonServiceBuilder"></param>
        /// <param name="rennetorModelService"></param>
        public TablesFormSelector(IRibbonServiceBuilder ribbonServiceBuilder,IRennetorModelService rennetorModelService)
        {
            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            
            _Builder = ribbonServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _Localisation = _Builder.CreateLocalisationResolver();
            _ExcelUtil = _Builder.CreateExcelUtil();
            _Active = _Builder.CreateExcelActive();
            _Constants = _Builder.CreateConstants();
        }

        public void Execute()
        {
            try
            {
                // Reset at the start so a cancelled run does not keep an earlier selection's flag.
                IsSelected = false;
                RetrieveTablesDataSet();
                // With no tables, the selection keeps its previous value and no size is computed.
                if (TableNames != null && TableNames.Length > 0)
                {
                    TableNamesSelected = 0;
                    RetrieveTableSize();
                }
                // A fresh properties object per run, keyed by the tables constant, receives any
                // saved settings.
                _DialogProperties = new DialogProperties(_Constants.PropertiesTables);
                string s = _ExcelUtil.GetComment(_Active.GetActiveCell());
                // Only a cell comment containing "RENNETOR Tables" is parsed as saved table
                // properties.
                if (!string.IsNullOrEmpty(s) && s.Contains("RENNETOR Tables"))
                {
                    _DialogProperties.SetFromString(s);
                    TableTag = _DialogProperties.GetString("tag");
                    // For Tags ["t1", "t2", "t3"] and a saved tag "t2", this gives 1. An unknown
                    // tag makes FirstOrDefault return null, so IndexOf gives -1 unless Tags
                    // contains null. TableSize is not recomputed here and still describes the
                    // first table.
                    TableNamesSelected = Tags.ToList().IndexOf(Tags.ToList().FirstOrDefault(x => x == TableTag));
                }
                using (_Form = new TablesForm(this))
                {
                    if (_Form.ShowDialog() == DialogResult.OK)
                    {
                        // Needs a valid index at this point; -1 would throw
                        // IndexOutOfRangeException.
                        TableTag = Tags[TableNamesSelected];
                        IsSelected = true;
                    }
                }
            }
            finally
            {
                // Runs even when the dialog is cancelled or an exception propagates, since there
                // is no catch.
                if (_ExcelUtil != null)
                {
                    _ExcelUtil.Dispose();
                    _ExcelUtil = null;
                }
            }
        }


        /// <summary>
        /// gets possible table_tags that can be used to select a table
        /// </summary>
        public void RetrieveTablesDataSet()
        {
            Tags = _RennetorModelService.Model.result().table().tags(); // gets the list of tags in the model 
            string[] str = new string[Tags.Length];
            // The model is queried once for the tag list and once per tag for its name, building
            // entries such as "T1 (Loads)" for tag T1 named Loads.
            for (int i = 0; i < Tags.Length; i++)
            {
                str[i] = string.Format("{0} ({1})", Tags[i], _RennetorModelService.Model.result().table(Tags[i]).name());
            }
            TableNames = str;
        }

        /// <summary>
        /// Gets the size of the currently selected table
        /// </summary>
        public void RetrieveTableSize()
        {
            // Skips a negative index. Columns are the length of row 0, so 12 rows whose first row
            // has 4 values give "12 x 4". A table with no rows leaves TableSize unchanged.
            if (TableNamesSelected > -1)
            {
                string tableTag = Tags[TableNamesSelected];
                int rows = _RennetorModelService.Model.result().table(tableTag).getNRows();
                if (rows > 0)
                {
                    double[] table = _RennetorModelService.Model.result().table(tableTag).getRealRow(0);
                    string size = string.Format("{0} x {1}", rows, table.Length);
                    TableSize = size;
                }
            }
        }
    }
}
