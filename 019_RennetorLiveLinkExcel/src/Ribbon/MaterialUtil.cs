/*
 * Reads material definitions from annotated cells of the active Excel worksheet and writes them as
 * materials into a simulation model, which is then saved as an .mph file. A cell's role comes from
 * its comment prefix: "RENNETOR Name" marks material names, "RENNETOR Modelinput" marks the input
 * column of a curve, and "RENNETOR Property" marks property headers. ReadSheetData stores what it
 * finds in the instance fields (name rows, property list, curve column, dpName, dpCurve).
 * ExportData and both export routines then read those fields, so ReadSheetData must run before any
 * export. Create and CreateBatch build or load the model in _RennetorModelService, call
 * ExportData, and save the result.
 */
using VelteLix;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using RallaVik;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using WForms = System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Turns the cell annotations of a worksheet into materials. It also provides helpers that
    /// write those annotations and check the ranges chosen for names and properties.
    /// </summary>
    public sealed class MaterialUtil : IMaterialUtil, IDisposable
    {

        private readonly IConstants _Constants;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly IRibbonServiceBuilder _Builder;
        private readonly ILocalisationResolver _Localisation;
        private IExcelUtil _ExcelUtil;
        private readonly IExcelActive _Active;
        private readonly IExcelRangeUtil _RangeUtil;
        private IDialogService _Dialog;
        private IRennetorConnectionService _ConnectionService;
        private IRennetorServerService _RennetorServer;
        private readonly IModelUtil _ModelUtil;
        private IRennetorModelService _RennetorModelService;

        /// <summary>
        /// Rebuilt by every ReadSheetData call. Each entry holds the parsed property comment plus a
        /// "range" key giving the header cell's address.
        /// </summary>
        public IList<IDialogProperties> Properties { get; set; }
        /// <summary>
        /// Column of the material-name cells. The value -1 means ReadSheetData found no name
        /// annotation.
        /// </summary>
        private int namecolnum = -1;
        private bool hasfielddata;
        private IList<int> namerownums;
        /// <summary>
        /// Row of the last non-constant property header, or -1 when none was found.
        /// </summary>
        private int proprownum = -1;
        private IList<int> propcolnums;
        /// <summary>
        /// Column that holds the curve's input values. -1 means there is none, which selects
        /// constant export.
        /// </summary>
        private int curvecolnum;
        private IList<int> curverownums;
        /// <summary>
        /// Counter for materials. Both export routines reset it to 1. Field export appends it to a
        /// name that clashes with an existing material.
        /// </summary>
        private int matnum;
        /// <summary>
        /// Target path for CreateBatch, set through SetMaterialFilename.
        /// </summary>
        private string filename;
        private IDialogProperties dpCurve;
        private IDialogProperties dpName;

        /// <summary>
        /// The builder and the ribbon are required. The model service may be null: the export
        /// routines then show "internal error", and Create replaces it before exporting.
        /// </summary>
        public MaterialUtil(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon)
        {
            if (ribbonServiceBuilder == null)
                throw new ArgumentNullException(nameof(ribbonServiceBuilder));
            if (ribbon == null)
                throw new ArgumentNullException(nameof(ribbon));

            _Builder = ribbonServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _Ribbon = ribbon;
            _Localisation = _Builder.CreateLocalisationResolver();
            _ExcelUtil = _Builder.CreateExcelUtil();
            _ConnectionService = _Builder.CreateRennetorConnectionService();
            _Dialog = _Builder.CreateDialogService();
            _RennetorServer = _Builder.CreateRennetorServerService();
            _ModelUtil = _Builder.CreateModelUtility();
            _Constants = _Builder.CreateConstants();
            _Active = _Builder.CreateExcelActive();
            _RangeUtil = _Builder.CreateExcelRangeUtil();
            hasfielddata = false;
        }

        /// <summary>
        /// Stops early when ReadSheetData reports a problem, because that method has already shown
        /// the error dialog.
        /// </summary>
        public void MaterialCreate(bool append)
        {
            hasfielddata = false;
            if (ReadSheetData() == true)
            {
                CheckRennetor();
                Create(append);
            }
        }

        /// <summary>
        /// Reads the active sheet once, then asks for the save path before exporting the listed
        /// workbooks. Cancelling the dialog ends the call without creating anything.
        /// </summary>
        public void MaterialMultiCreate(string[] datafilenames)
        {
            hasfielddata = false;
            ReadSheetData();
            CheckRennetor();
            _Dialog.ShowSaveFileDialog(_Localisation.LocalizeAndCapitalize("Save_material_model", false), string.Format("{0} (*.mph)|*.mph", _Localisation.Localize("RENNETOR_Multiphysics_model_file")));
            _Dialog.SaveFileDialog.InitialDirectory = GetMaterialFilesPath();
            if (_Dialog.SaveFileDialog.ShowDialog() != WForms.DialogResult.OK)
                return;
            SetMaterialFilename(_Dialog.SaveFileDialog.FileName);
            CreateBatch(datafilenames);
        }

        public void SetMaterialFilename(string filename)
        {
            this.filename = filename;
        }


        /// <summary>
        /// Makes three passes over the linked cells, one per annotation kind. It returns false,
        /// after showing an error, when there are no names, no properties, or a non-numeric value
        /// in constant data.
        /// </summary>
        public bool ReadSheetData()
        {
            var worksheet = _Active.GetOrAddActiveSheet();
            var rngCell = _ExcelUtil.GetLinkCells(worksheet);
            string s;



            // Clean up values
            this.namecolnum = -1;
            namerownums = new List<int>();

            // When several cells carry a name annotation, every row is collected, but namecolnum
            // and dpName come from the last matching cell.
            foreach (Range r in rngCell)
            {
                s = _ExcelUtil.GetComment(r);
                if (s.StartsWith("RENNETOR Name"))
                {
                    this.namecolnum = r.Column;
                    _RangeUtil.Range2String(r);
                    namerownums.Add(r.Row);

                    dpName = new DialogProperties(_Constants.MaterialPropertiesName);
                    dpName.SetFromString(s);
                }
            }
            Debug.WriteLine("colnum: {0}", this.namecolnum);
            if (this.namecolnum == -1)
            {
                _Dialog.ShowErrorDialog(_Localisation.LocalizeError("There_are_no_names_defined_in_the_worksheet"));
                return false;
            }

            this.curvecolnum = -1;
            curverownums = new List<int>();
            foreach (Range r in rngCell)
            {
                s = _ExcelUtil.GetComment(r);
                if (s.StartsWith("RENNETOR Modelinput"))
                {
                    this.curvecolnum = r.Column;
                    curverownums.Add(r.Row);
                    dpCurve = new DialogProperties(_Constants.MaterialPropertiesModelInput);
                    dpCurve.SetFromString(s);

                }
            }
            Debug.WriteLine("curvecolnum: {0}", this.curvecolnum);
            // Excel columns start at 1, so any model-input annotation found makes this true.
            // ExportData then uses field export.
            this.hasfielddata = this.curvecolnum > 0;


            this.Properties = new List<IDialogProperties>();
            this.proprownum = -1;
            propcolnums = new List<int>();
            foreach (Range r in rngCell)
            {
                s = _ExcelUtil.GetComment(r);
                if (s.StartsWith("RENNETOR Property"))
                {
                    // The property's own cell address is stored under "range". Both export
                    // routines later use it to locate the property column.
                    var dp = new DialogProperties(_Constants.MaterialPropertiesProperty2);
                    dp.SetFromString(s);
                    dp.SetUnchecked("range", _RangeUtil.Range2String(r));
                    this.Properties.Add(dp);
                    // Only non-constant properties record their column. These are the columns
                    // whose values are numeric-checked below.
                    if (dp.GetInt("constant") == 0)
                    {
                        this.proprownum = r.Row;
                        propcolnums.Add(r.Column);
                    }
                }
            }
            Debug.WriteLine("rownum: {0}", this.proprownum);

            if (Properties.Count == 0)
            {
                _Dialog.ShowErrorDialog(_Localisation.LocalizeError("There_are_no_property_names_defined_in_the_worksheet"));
                return false;
            }

            // Without a curve column, each cell where a name row meets a non-constant property
            // column must parse as a double. rngCellVal keeps the last cell tried, so the error
            // message names the cell that failed.
            if (this.curvecolnum == -1)
            {
                Range rngCellVal = null;
                try
                {
                    foreach (int n in namerownums)
                    {
                        foreach (int p in propcolnums)
                        {
                            rngCellVal = worksheet.Cells[n, p];
                            _ExcelUtil.GetCellDouble(rngCellVal);
                        }
                    }
                }
                catch (Exception)
                {
                    var rangestr = _RangeUtil.Range2String(rngCellVal);
                    _Dialog.ShowErrorDialog(_Localisation.LocalizeError("Invalid_data_in_cell").Replace("#", rangestr));
                    return false;
                }
            }
            return true;

        }


        /// <summary>
        /// Starts the server when it is not running and enables the ribbon's server controls once
        /// the start succeeds. Returns false only if the start fails.
        /// </summary>
        public bool CheckRennetor()
        {
            if (!_ConnectionService.IsServerRunning(false))
            {
                if (!_RennetorServer.StartRennetorServer())
                {
                    return false;
                }
                _Ribbon.EnableCloseAndServerApplicationControls(true);
            }
            return true;
        }

        /// <summary>
        /// Picks the export path from hasfielddata, which the last ReadSheetData call set.
        /// </summary>
        public void ExportData()
        {
            // Use data seeting - ranges, constant or field dependent
            if (hasfielddata)
            {
                ExportFieldData();
            }
            else
            {
                ExportConstantData();
            }
        }

        /// <summary>
        /// Writes one material per name row. Each property value is the cell where that name row
        /// meets the property's column.
        /// </summary>
        public void ExportConstantData()
        {
            if (_RennetorModelService == null)
            {
                _Dialog.ShowErrorDialog("internal error");
                return;
            }
            var worksheet = _Active.GetOrAddActiveSheet();
            var dp = new DialogProperties(_Constants.MaterialPropertiesName);
            matnum = 1;
            // Loop through material names on sheet
            foreach (int mr in this.namerownums)
            {
                // The material name is read from the name cell's comment. When its "name" value is
                // empty, the "comment" value is used instead.
                string name = _ExcelUtil.GetComment((Range)worksheet.Cells[mr, namecolnum]);
                dp.SetFromString(name);
                var name1 = dp.GetString("name");
                if (name1 == "") name1 = dp.GetString("comment");


                // Check if the material already exists
                string matexttag = "";
                // Finds the first existing material with the same name. The user chooses whether
                // to replace it; answering No skips this row entirely.
                string[] tags = _RennetorModelService.Model.material().tags();
                foreach (string tag in tags)
                {
                    if (_RennetorModelService.Model.material(tag).name().Equals(name1))
                    {
                        matexttag = tag;
                        break;
                    }
                }
                String mattag;
                if (matexttag != "")
                {
                    // Already exists - update the material
                    string msg = _Localisation.Localize("A_material_with_the_same_name_already_exists").Replace("#", name1);
                    _Dialog.ShowMessageBox(msg, "RENNETOR", WForms.MessageBoxButtons.YesNo, WForms.MessageBoxIcon.Question);
                    if (_Dialog.MessageBoxDialogResult != WForms.DialogResult.Yes)
                    {
                        continue;
                    }
                    mattag = matexttag;
                    // The old material is removed, and the create call below reuses its tag, so a
                    // replaced material keeps its tag.
                    _RennetorModelService.Model.material().remove(mattag);
                }
                else
                {
                    var mh = new MaterialsHelper();
                    // New materials get a tag built from the "mat" prefix and the current tag
                    // list.
                    mattag = mh.UniqueTag("mat", tags);
                }
                // Set the tag
                _RennetorModelService.Model.material().create(mattag);
                _RennetorModelService.Model.material(mattag).name(name1);




                var prodef = new StringCollection();
                foreach (DialogProperties dp1 in this.Properties)
                {
                    var range = dp1.GetString("range");
                    var rng = worksheet.Range[range];
                    var col = rng.Column;
                    string cval = _ExcelUtil.GetCell((Range)worksheet.Cells[mr, col]);
                    // Appends the unit in brackets. For example, a cell "7850" with unit "kg/m^3"
                    // becomes "7850[kg/m^3]".
                    var cval1 = string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", cval, dp1.GetString("unit"));
                    var pn = dp1.GetString("propertygroup");
                    // The "def" group is never created here. Any other group is created once per
                    // material, and prodef records which groups already exist.
                    if (pn != "def" && !prodef.Contains(pn))
                    {
                        prodef.Add(pn);
                        _RennetorModelService.Model.material(mattag).propertyGroup().create(pn, pn);
                    }
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).@set(dp1.GetString("apiname"), cval1);
                }

                matnum++;

            }

        }


        /// <summary>
        /// Builds a single material from curve data. Constant properties take one cell.
        /// Non-constant properties become linear interpolation functions of the model input.
        /// </summary>
        public void ExportFieldData()
        {
            if (_RennetorModelService == null)
            {
                _Dialog.ShowErrorDialog("internal error");
                return;
            }

            var worksheet = _Active.GetOrAddActiveSheet();
            var dp = new DialogProperties(_Constants.MaterialPropertiesName);
            matnum = 1;
            // Loop through material names on sheet
            if (namerownums.Count != 1)
            {
                throw new LiveLinkException(_Localisation.LocalizeError("Exactly_one_cell_must_contain_the_material_name_when_defining_field_dependent_data"));
            }

            // The name annotation's "name" value is a range address. The texts of its cells are
            // joined with spaces to form the material name. When that gives an empty string, the
            // cell's Value2 is used.
            var rngn = worksheet.Range[dpName.GetString("name")];
            string name = rngn.Value2;

            string[] names = _ExcelUtil.GetCells(rngn);
            dp.SetFromString(name);
            var name1 = dp.GetString("name");
            name1 = string.Join(" ", names);
            if (name1 == "") name1 = name;
            // Check if the material already exists
            string matexttag = "";
            string[] tags = _RennetorModelService.Model.material().tags();
            // Unlike constant export, this loop does not stop at the first match: the last
            // matching tag wins.
            foreach (string tag in tags)
            {
                if (_RennetorModelService.Model.material(tag).name().Equals(name1))
                {
                    matexttag = tag;
                }
            }
            String mattag;
            if (matexttag != "")
            {
                Debug.WriteLine("Conflicting material names. name={0}, tag={1}", new object[] { name1, matexttag });
                // A clash does not replace the old material. The counter is appended instead, so
                // "Steel" becomes "Steel1", since matnum is 1 here.
                name1 = string.Format("{0}{1}", name1, matnum);
                mattag = _RennetorModelService.Model.material().uniquetag("mat");
            }
            else
            {
                mattag = _RennetorModelService.Model.material().uniquetag("mat");

            }



            _RennetorModelService.Model.material().create(mattag);
            _RennetorModelService.Model.material(mattag).name(name1);

            var prodef = new StringCollection();
            var IsSetHBCurve = false;
            // A magnetic flux density input means an H-B curve. In that case an inverse B-H group
            // is also built below.
            if (dpCurve.GetString("modelinput") == "magneticfluxdensity")
            {
                IsSetHBCurve = true;
            }

            foreach (DialogProperties dp1 in this.Properties)
            {
                var range = dp1.GetString("range");
                var rng = worksheet.Range[range];
                var pn = dp1.GetString("propertygroup");
                if (pn != "def" && !prodef.Contains(pn))
                {
                    prodef.Add(pn);
                    _RennetorModelService.Model.material(mattag).propertyGroup().create(pn, pn);
                }
                if (dp1.GetBool("constant"))
                {
                    var cval1 = "";
                    string cval = _ExcelUtil.GetCell(rng).Trim();
                    // An empty constant cell leaves the property unset rather than writing a bare
                    // unit.
                    if (!string.IsNullOrEmpty(cval))
                    {
                        cval1 = string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", cval, dp1.GetString("unit"));
                    }
                    if (!string.IsNullOrEmpty(cval1))
                    {
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).@set(dp1.GetString("apiname"), cval1);
                    }
                }
                else
                {
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).func().name("Functions");
                    var apiname = dp1.GetString("apiname");
                    // Each function gets a unique tag based on "<apiname>_int".
                    var funcname = _RennetorModelService.Model.material(mattag).propertyGroup(pn).func().uniquetag(string.Format("{0}_int", apiname));
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).func().create(funcname, "Interpolation");
                    // The number of table rows is FindEmpty's result minus one, read from the row
                    // below the header. For example, a result of 5 reads four rows, rs to rs+3.
                    var lastrow = _ExcelUtil.FindEmpty(rng);
                    var pnt = lastrow - 1;
                    var tbl = new string[pnt][];
                    var rs = rng.Row + 1;
                    var rc = rng.Column;

                    for (int i = 0; i < pnt; i++)
                    {
                        tbl[i] = new string[2];
                        // Column 0 holds the curve input taken from curvecolnum. Column 1 holds
                        // this property's value in the same row.
                        tbl[i][0] = _ExcelUtil.GetCell(worksheet, rs + i, this.curvecolnum);
                        tbl[i][1] = _ExcelUtil.GetCell(worksheet, rs + i, rc);
                    }
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).func(funcname).@set("table", tbl);
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).func(funcname).@set("interp", "linear");
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).func(funcname).@set("extrap", "linear");
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).func(funcname).@set("funcname", funcname);
                    var var = dpCurve.GetString("localproperty").Trim();
                    var d1 = string.Format("1/({0})", dpCurve.GetString("unit"));
                    // Builds the expression that calls the function. The input variable is divided
                    // by its unit and the result is given the property's unit. For example,
                    // function "mu_int", variable "B", input unit "T" and property unit "1" give
                    // "mu_int(B[1/(T)])[1]".
                    var s = string.Format("{0}({1}[{2}])[{3}]", funcname, var, d1, dp1.GetString("unit"));
                    var normalB = dpCurve.GetString("modelinput");
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).@set(apiname, s);
                    // Registers the curve's model input on the group so the expression can use it.
                    _RennetorModelService.Model.material(mattag).propertyGroup(pn).addInput(normalB);
                    // For an H-B curve, the same table with its columns swapped gives the inverse
                    // B-H function. It is stored as "normB", driven by "normH" with the magnetic
                    // field as input.
                    if (IsSetHBCurve && pn == "HBCurve")
                    {
                        pn = "BHCurve";
                        prodef.Add(pn);
                        _RennetorModelService.Model.material(mattag).propertyGroup().create(pn, pn);
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).func().name("Functions");
                        funcname = _RennetorModelService.Model.material(mattag).propertyGroup(pn).func().uniquetag(pn);
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).func().create(funcname, "Interpolation");
                        string[][] tblnew = new string[pnt][];
                        for (int i = 0; i < pnt; i++)
                        {
                            tblnew[i] = new string[] { tbl[i][1], tbl[i][0] };
                        }
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).func(funcname).@set("table", tblnew);
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).func(funcname).@set("interp", "linear");
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).func(funcname).@set("extrap", "linear");
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).func(funcname).@set("funcname", funcname);
                        apiname = "normB";
                        d1 = string.Format("1/({0})", dp1.GetString("unit"));
                        s = string.Format("{0}({1}[{2}])[{3}]", funcname, "normH", d1, dpCurve.GetString("unit"));
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).@set(apiname, s);
                        _RennetorModelService.Model.material(mattag).propertyGroup(pn).addInput("magneticfield");

                    }
                }
            }
        }


        /// <summary>
        /// Either loads an existing .mph model (append) or creates a new one, exports the sheet
        /// into it, and saves it. Any exception is shown as an error dialog, and the finally block
        /// always clears the status bar.
        /// </summary>
        public void Create(bool append)
        {
            string fileName = "";
            try
            {
                _ExcelUtil.SetStatus("Creating_model");
                var worksheet = _Active.GetOrAddActiveSheet();
                // Cleared first so that a model from an earlier run is never written to.
                _RennetorModelService = null;
                if (append)
                {
                    if (String.IsNullOrEmpty(fileName))
                    {
                        var path = GetMaterialFilesPath();
                        var filter = String.Format("{0}|*.mph", _Localisation.Localize("RENNETOR_Multiphysics_model_file"));
                        var title = _Localisation.LocalizeAndCapitalize("Open_material_model", false);
                        _Dialog.ShowOpenFileDialog(title, filter);
                        _Dialog.OpenFileDialog.InitialDirectory = path;
                        if (_Dialog.OpenFileDialog.ShowDialog() != WForms.DialogResult.OK)
                        {
                            return;
                        }
                        fileName = _Dialog.OpenFileDialog.FileName;
                    }
                    _ExcelUtil.SetStatus("Loading");
                    _RennetorModelService = _ModelUtil.Load("Model_mat", fileName);
                    _ExcelUtil.ClearStatus();
                    // An appended model must already contain materials; otherwise the catch below
                    // reports the error.
                    if (_RennetorModelService.Model.material().size() == 0)
                    {
                        throw new LiveLinkException(_Localisation.LocalizeError("The_model_does_not_contain_any_materials"));
                    }
                    var matnum = 0;
                    // Scans the existing tags for a trailing number and keeps the largest one;
                    // this.matnum becomes that value plus one.
                    Regex r = new Regex(@"\w+(\d+)");

                    foreach (string tag in _RennetorModelService.Model.material().tags())
                    {
                        Match m = r.Match(tag);
                        if (m.Success)
                        {
                            var cur = Int32.Parse(m.Groups[1].Value);
                            if (cur > matnum)
                            {
                                matnum = cur;
                            }
                        }
                    }
                    this.matnum = matnum + 1;
                }
                else
                {

                    // A new model gets a component, a 3D geometry and a mesh before the materials
                    // are added.
                    _RennetorModelService = _ModelUtil.Create("Model_mat");
                    _RennetorModelService.Model.modelNode().create("mod1");
                    _RennetorModelService.Model.geom().create("geom1", 3);
                    _RennetorModelService.Model.mesh().create("mesh1", "geom1");
                }


                ExportData();


                // Only new models ask where to save. An appended model is saved back to the file
                // it was loaded from.
                if (!append)
                {
                    string filter = string.Format("{0} (*.mph)|*.mph", _Localisation.Localize("RENNETOR_Multiphysics_model_file"));
                    var title = _Localisation.LocalizeAndCapitalize("Save_material_model", false);
                    _Dialog.ShowSaveFileDialog(title, filter);
                    if (fileName.Length > 0)
                    {
                        _Dialog.SaveFileDialog.FileName = fileName;
                    }
                    else
                    {
                        _Dialog.SaveFileDialog.InitialDirectory = GetMaterialFilesPath();
                    }
                    // Cancelling returns without saving. The finally block still clears the
                    // status.
                    if (_Dialog.SaveFileDialog.ShowDialog() != WForms.DialogResult.OK)
                    {
                        return;
                    }
                    fileName = _Dialog.SaveFileDialog.FileName;
                }

                Debug.WriteLine(string.Format("filename: {0}", fileName));
                _ExcelUtil.SetStatus("Saving");
                _RennetorModelService.Model.save(fileName);
                var msg = _Localisation.Localize("Material_data_library_saved_as_x");
                msg = msg.Replace("#", fileName);
                _ModelUtil.ServerDisplay(msg);
            }
            catch (Exception ex)
            {
                _Dialog.ShowErrorDialog(ex);
            }
            finally
            {
                _ExcelUtil.ClearStatus();
            }
        }

        /// <summary>
        /// Opens each data workbook in turn, runs ExportData, and closes the workbook without
        /// saving. All results are then saved once to the path in filename. The sheet data used is
        /// whatever the last ReadSheetData call stored.
        /// </summary>
        public void CreateBatch(string[] datafilenames)
        {
            try
            {
                _ExcelUtil.SetStatus("Creating_model");
                _RennetorModelService = _ModelUtil.Create("Model_mat");
                _RennetorModelService.Model.modelNode().create("mod1");
                _RennetorModelService.Model.geom().create("geom1", 3);
                _RennetorModelService.Model.mesh().create("mesh1", "geom1");
                var i = 0;
                foreach (var datafilename in datafilenames)
                {
                    Debug.WriteLine("{0} Filename: {1}", i, datafilename);
                    var workbook = _ExcelUtil.OpenWorkBook(datafilename);
                    ExportData();
                    workbook.Close(false);
                    i++;
                }
                _ExcelUtil.SetStatus("Saving");
                _RennetorModelService.Model.save(filename);
            }
            catch (CsServerException ex)
            {
                Debug.WriteLine(string.Format("CreateBatch threw a CsServerException: {0} : {1}", ex.MessageResource, ex.Message));
                var msg = _Localisation.LocalizeError(ex.MessageResource);
                _Dialog.ShowErrorDialog(msg);
            }
            catch (Exception ex)
            {
                _Dialog.ShowErrorDialog(ex);
            }
            finally
            {
                _ExcelUtil.ClearStatus();
            }
        }

        /// <summary>
        /// Builds USERPROFILE\.rennetor\&lt;RennetorV&gt;\materials. Path.Combine throws if the
        /// environment variable is missing.
        /// </summary>
        public string GetMaterialFilesPath()
        {
            var userprofilepath = System.Environment.GetEnvironmentVariable("USERPROFILE");
            return Path.Combine(userprofilepath, ".rennetor", _Constants.RennetorV, "materials");
        }

        public void SetCommentName(Range r, string val, string name)
        {
            this._ExcelUtil.SetComment(r, String.Format(_Constants.MaterialFormatName, val, name));
        }

        /// <summary>
        /// Formats the property comment from the dialog values. Without dialog values it uses the
        /// plain property format with blank fields.
        /// </summary>
        public void SetCommentProp(Range r, string cellcontent, IDialogProperties dp)
        {
            if (dp != null)
            {
                this._ExcelUtil.SetComment(r, String.Format(_Constants.MaterialFormatProperty2, cellcontent, dp.GetString("apiname"), dp.GetString("propertygroup"), dp.GetString("unit"), dp.GetString("constant")));
            }
            else
            {
                this._ExcelUtil.SetComment(r, String.Format(_Constants.MaterialFormatProperty, cellcontent, "", "", ""));
            }
        }

        /// <summary>
        /// Uses the same model-input format in both branches; the fields are simply blank when no
        /// dialog values are given.
        /// </summary>
        public void SetCommentModelInput(Range r, string cellcontent, IDialogProperties dp)
        {
            if (dp != null)
            {
                this._ExcelUtil.SetComment(r, String.Format(_Constants.MaterialFormatModelInput, cellcontent, dp.GetString("modelinput"), dp.GetString("unit"), dp.GetString("localproperty")));
            }
            else
            {
                this._ExcelUtil.SetComment(r, String.Format(_Constants.MaterialFormatModelInput, cellcontent, "", "", ""));
            }
        }

        /// <summary>
        /// Accepts a name range only if it sits in one column and no cell is blank after trimming.
        /// The first blank cell is named in the error.
        /// </summary>
        public bool CheckNames(Range rng)
        {
            if (_RangeUtil.HasMoreThanOneColumn(rng))
            {
                _Dialog.ShowMessageBox(_Localisation.LocalizeError("The_material_names_must_be_in_a_single_column_only"), "RENNETOR");
                return false;
            }

            foreach (Range r in rng)
            {
                string s = _ExcelUtil.GetCell(r);
                if (s.Trim().Length == 0)
                {
                    var rangestr = _RangeUtil.Range2String(r);
                    _Dialog.ShowErrorDialog(_Localisation.LocalizeError("Empty_content_in_cell").Replace("#", rangestr));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same checks as CheckNames, but the property headers must lie in a single row.
        /// </summary>
        public bool CheckProps(Range rng)
        {
            if (_RangeUtil.HasMoreThanOneRow(rng))
            {
                _Dialog.ShowMessageBox(_Localisation.LocalizeError("The_property_names_must_be_in_a_single_row_only"), "Properties");
                return false;
            }
            foreach (Range r in rng)
            {
                string s = _ExcelUtil.GetCell(r);
                if (s.Trim().Length == 0)
                {
                    var rangestr = _RangeUtil.Range2String(r);
                    _Dialog.ShowErrorDialog(_Localisation.LocalizeError("Empty_content_in_cell").Replace("#", rangestr));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each service is disposed and then set to null, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_Dialog != null)
            {
                _Dialog.Dispose();
                _Dialog = null;
            }
            if (_ExcelUtil != null)
            {
                _ExcelUtil.Dispose();
                _ExcelUtil = null;
            }
            if (_RennetorServer != null)
            {
                _RennetorServer.Dispose();
                _RennetorServer = null;
            }
            if (_ConnectionService != null)
            {
                ((IDisposable)_ConnectionService).Dispose();
                _ConnectionService = null;
            }
        }
    }
}
