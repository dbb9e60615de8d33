/*
 * Turns model results into Excel cells and creates the services the ribbon needs. Each
 * ResultAction method fills the inherited Data and Headers through a base-class fetch, builds a
 * formula text from a format held in the constants service, and passes all three to the Excel
 * utility to write into the target range. RibbonServiceBuilder is the factory behind ResultAction:
 * most of its Create methods pass the builder itself and its Settings and Globals properties into
 * the new object. Settings and Globals are read when each Create call runs, so they must be
 * assigned before those calls.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Office.Interop.Excel;
    using LiveLink.Excel.Core.Interfaces;
    using Rennetor.LiveLink.Excel.Core;
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Writes results of one model into a worksheet range, one public method per kind of result;
    /// the fetched values live in the inherited Data and Headers between the fetch and the write.
    /// </summary>
    public sealed class ResultAction : ResultsActionCore, IResultAction
    {      
        private readonly IConstants _Constants;
        /// <summary>
        /// Not readonly because Dispose sets it to null after disposing it.
        /// </summary>
        private IExcelUtil _ExcelUtil;
        private readonly IExcelActive _Active;

        private readonly IRibbonServiceBuilder _Builder;

        /// <summary>
        /// Takes the constants, Excel utility and active-workbook helper from the builder once, so
        /// every action of this instance shares the same Excel utility.
        /// </summary>
        public ResultAction(IRibbonServiceBuilder ribbonServiceBuilder)
        {
            if (ribbonServiceBuilder == null)
            {
                throw new ArgumentNullException("commonServiceBuilder");
            }
            //- Initialize variables.
            _Builder = ribbonServiceBuilder;
            _Constants = _Builder.CreateConstants();
            _ExcelUtil = _Builder.CreateExcelUtil();
            _Active = _Builder.CreateExcelActive();
        }
        
        public void TableAction(Excel.Range range, IRennetorModelService rennetorModelService, string tabletag)
        {
            // Reset first so that a failed or empty fetch cannot leave the previous action's
            // values to be written again.
            Data = null;
            Headers = null;
            GetTableData(rennetorModelService, tabletag);

            // Cells are written only when the fetch set both headers and data; otherwise the range
            // is left untouched.
            if (Data != null && Headers != null)
            {
                string formula = string.Format(_Constants.FormatTables, tabletag);
                _ExcelUtil.SetCells(range, Headers, Data, formula, true);
            }
        }

        /// <summary>
        /// Unlike TableAction, this calls SetCells with whatever Data and Headers hold after the
        /// fetch, including null.
        /// </summary>
        public void DerivedAction(Excel.Range range, IRennetorModelService rennetorModelService, string numericaltag)
        {
            Data = null;
            Headers = null;
            GetDerivedData(rennetorModelService, numericaltag);

            string formula = string.Format(_Constants.FormatDerived, numericaltag);
            _ExcelUtil.SetCells(range, Headers, Data, formula, true);
        }
        
        public void EvalPointLoopLevelAction(Excel.Range range, IRennetorModelService rennetorModelService, string expr, string dataset, int[] idxp1, string looplevelinput = null, double[][] looplevelindices = null, double[][] looplevel = null, string[] interp = null)
        {
            Data = null;
            Headers = null;
            GetEvalPointLoopLevel(rennetorModelService, expr, dataset, idxp1, looplevelinput, looplevelindices, looplevel, interp);
            // The evaluation-point format has fourteen slots, and this call fills the loop-level
            // ones: dataset, expression, indices, loop-level input, loop-level indices, loop-level
            // values, six empty solution-number slots, interpolation text and an empty time slot.
            // Matrices are encoded with ';' between values and ':' between rows, so {{1,2},{3}}
            // becomes "1;2:3". Numbers use the current culture's ToString, so the decimal
            // separator follows the user's locale. Null entries of interp are dropped and the rest
            // are joined by newlines.
            string formula = string.Format(_Constants.FormatEvalpoint, dataset, expr,
                string.Join(",", idxp1),
                looplevelinput ?? "",
                looplevelindices != null && looplevelindices.Any() ? string.Join(":", looplevelindices.Select(doubles => string.Join(";", doubles.Select(d => d.ToString())))) : "",
                looplevel != null && looplevel.Any() ? string.Join(":", looplevel.Select(doubles => string.Join(";", doubles.Select(d => d.ToString())))) : "", "", "", "", "", "", "", interp != null && interp.Any() ? string.Join(Environment.NewLine, interp.Where(i => i != null).ToArray()) : "", ""
                );

            _ExcelUtil.SetCells(range, Headers, Data, formula, true);
        }

        public void EvalPointSolNumAction(Excel.Range range, IRennetorModelService rennetorModelService, string expr, string dataset, int[] idxp1, string innerinput = null, string outerinput = null, int[] solnumindices = null, int[] outersolnumindices = null, int[] solnum = null, int[] outersolnum = null, string t = null)
        {

            Data = null;
            Headers = null;
            GetEvalPointSolNum(rennetorModelService, expr, dataset, idxp1, innerinput, outerinput, solnumindices, outersolnumindices, solnum, outersolnum, t);
            // Uses the same fourteen-slot format as EvalPointLoopLevelAction, but leaves the three
            // loop-level slots and the interpolation slot empty and fills the solution-number
            // slots with comma-joined arrays, e.g. {1,3} gives "1,3". A null, empty or
            // whitespace-only time t gives an empty last slot.
            string formula = string.Format(_Constants.FormatEvalpoint, dataset, expr,
                string.Join(",", idxp1), "", "", "",
                innerinput ?? "",
                outerinput ?? "",
                solnumindices != null ? string.Join(",", solnumindices) : "",
                outersolnumindices != null ? string.Join(",", outersolnumindices) : "",
                solnum != null ? string.Join(",", solnum) : "",
                outersolnum != null ? string.Join(",", outersolnum) : "",
                "", !string.IsNullOrWhiteSpace(t) ? t : ""
                );

            _ExcelUtil.SetCells(range, Headers, Data, formula, true);
        }
        /// <summary>
        /// Uses the same ';' and ':' matrix encoding as the evaluation-point formula, so
        /// {{1,2},{3,4}} gives "1;2:3;4"; a null matrix or row makes Select throw
        /// ArgumentNullException.
        /// </summary>
        public static string FormatString(double[][] matrix)
        {
            return string.Join(":", matrix.Select(doubles => string.Join(";", doubles.Select(d => d.ToString()))));
        }
  
        /// <summary>
        /// Reads point coordinates from a worksheet range, evaluates the expression at those points
        /// in the dataset, and writes the values with a formula that records how the points were
        /// chosen.
        /// </summary>
        public void InterpolationAction(Excel.Range range, IRennetorModelService rennetorModelService, string text_range, string datasettag, string text_expr, int paramidx, bool includeHeader)
        {
            // The dataset's "geom" property names the geometry whose space dimension sets how many
            // columns of the range are coordinates.
            string geom = (rennetorModelService.Model.result().dataset(datasettag) as VelteLix.PropFeature).getString("geom");

            int comsoldim = (rennetorModelService.Model.geom(geom) as VelteLix.GeomInfo).getSDim();

            Worksheet activeWorksheet = _Active.GetActiveSheet();
            Range selectedRange = activeWorksheet.Range[text_range];
            // For a multi-cell range Excel returns Value2 as a 1-based object[,], which the next
            // line relies on; a single cell returns a scalar and the cast would throw.
            object values = selectedRange.Value2;

            object[,] objArray = (object[,])values;
            //rownumber x comsoldim -> comsoldim x rownumber
            double[][] data = new double[objArray.GetLength(1)][];
            // Transposes rows by columns: for a 4-row, 3-column range and dimension 3, data
            // becomes three arrays of four values, one per coordinate axis. The range needs at
            // least comsoldim columns, and columns past comsoldim leave null entries in data.
            for (int j = 0; j < comsoldim; j++)
            {
                data[j] = new double[objArray.GetLength(0)];
                for (int i = 0; i < objArray.GetLength(0); i++)
                {
                    // Any cell that is not a double, such as a blank or text cell, keeps the
                    // default 0.
                    if (objArray[i + 1, j + 1] is double)
                        data[j][i] = (double)objArray[i + 1, j + 1];
                }
            }

            Data = null;
            GetInterpolation(data, rennetorModelService, datasettag, text_expr, paramidx);

            // With the header on, the single header cell reads like "T (A1:C4)": the expression
            // followed by the source range.
            Headers = new string[1];
            if (includeHeader)
            {
                string header = string.Format("{0} ({1})", text_expr, text_range);
                Headers[0] = header;
            }
            else
            {
                Headers = null;
            }
  
            // Stores the dimension, source range, expression, dataset and parameter index in the
            // formula text, so the cells carry everything needed to repeat the evaluation.
            string formula = string.Format(_Constants.FormatInterpolation, comsoldim, text_range, text_expr, datasettag, paramidx);
            
            _ExcelUtil.SetCells(range, Headers, Data, formula, true);
        }

        public void ParticleAction(Excel.Range range, IRennetorModelService rennetorModelService, string datasettag, int position, int velocity, string expr, int number, string t)
        {
            // Data and Headers are not reset here, so whatever GetParticle leaves in them is
            // written.
            GetParticle(rennetorModelService, datasettag, position, velocity, expr, number, t);
            string formula = string.Format(_Constants.FormatParticle, datasettag, expr, position, velocity, number, t);

            _ExcelUtil.SetCells(range, Headers, Data, formula, true);

        }
        /// <summary>
        /// Re-evaluates every numerical feature that writes into a table, so that their result
        /// tables hold fresh values.
        /// </summary>
        public void ClearAndEvaluateAllDerivedValues(IRennetorModelService rennetorModelService)
        {

            VelteLix.NumericalFeatureList numericalFeatureList = rennetorModelService.Model.result().numerical();
            foreach (VelteLix.NumericalFeature numericalFeature in numericalFeatureList)
            {
                // Features without a "table" property are skipped and neither cleared nor run.
                if (numericalFeature.hasProperty("table"))
                {
                    string tablename = numericalFeature.getString("table");
                    // A table name of "new" is not looked up or cleared; every other named table
                    // is emptied before the run so the new results replace the old rows.
                    if (tablename != "new")
                    {
                        rennetorModelService.Model.result().table(tablename).clearTableData();
                    }
                    numericalFeature.run();
                    numericalFeature.setResult();
                }
            }
        }

        /// <summary>
        /// After disposal _ExcelUtil is null, so a second Dispose does nothing, but any later
        /// action call that writes cells would fail.
        /// </summary>
        public void Dispose()
        {
            if (_ExcelUtil != null)
            {
                _ExcelUtil.Dispose();
                _ExcelUtil = null;
            }
        }
    }
}

namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Office.Interop.Excel;
    using VelteLix;
    using Rennetor.LiveLink.Excel.Core;
    using Rennetor.LiveLink.Excel.Core.Util;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using System.Diagnostics;
    using Excel = Microsoft.Office.Interop.Excel;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Factory for the ribbon's dialogs, utilities and actions, building on the core builder's
    /// cached localisation resolver and its LanguageChanged flag.
    /// </summary>
    public class RibbonServiceBuilder : CoreServiceBuilder, IRibbonServiceBuilder
    {
        #region Property      
        public IDocumentationResolver DocumentationResolver { get; set; }
        public ILiveLinkRibbon Ribbon { get; set; }
        public IExcelAddinSettings Settings { get; set; }
        public IExcelAddinGlobals Globals { get; set; }
        #endregion
        #region Methods

        #region Create dialog services
        /// <summary>
        /// The selector gets the current localisation resolver, which may be rebuilt first if the
        /// language changed.
        /// </summary>
        public IModelFileSelector CreateModelFileSelector()
        {
            IDialogService dialogService = this.CreateDialogService();
            return new ModelFileSelector(this.CreateLocalisationResolver(), dialogService);
        }

        public IRennetorUserManager CreateRennetorUserManager()
        {
            return new RennetorUserManager();
        }

        /// <summary>
        /// Passes the builder itself along with settings, globals and fresh model and API-engine
        /// utilities, so the server service can create further services on demand.
        /// </summary>
        public IRennetorServerService CreateRennetorServerService()
        {
            return new RennetorServerService(this, this.Settings, this.CreateModelUtility(),this.Globals, CreateAPIEngineUtility());
        }

        /// <summary>
        /// This overload takes the ribbon as an argument and builds a DialogService directly; the
        /// overload further down uses the Ribbon property and CreateDialogService instead.
        /// </summary>
        public RennetorConnectionService CreateRennetorConnectionService(ILiveLinkRibbon ribbon)
        {
            return new RennetorConnectionService(this.Globals, ribbon, this.CreateLocalisationResolver(), new DialogService(), this.CreateModelUtility());
        }
      
        /// <summary>
        /// Returns the cached resolver unless none exists yet or LanguageChanged is set, in which
        /// case it rebuilds it for the chosen culture and clears the flag, so a language switch
        /// takes effect on the next call.
        /// </summary>
        public override ILocalisationResolver CreateLocalisationResolver()
        {
            if ((_LocalisationResolver == null) || LanguageChanged)
            {
                CultureInfo ci = null;

                Debug.Assert(Globals != null, "Globals != null");

                var pathResolver = new RennetorPathResolver(this.CreateConstants());
                string rootpath = pathResolver.GetRennetorPath();
                Debug.Assert(null != rootpath, "null != rootpath");
                // With ManualLanguage on, the culture comes from Settings.Language; otherwise it
                // comes from Settings.LanguageId. Either way Settings must be assigned, or this
                // throws NullReferenceException.
                if (Settings.ManualLanguage)
                {
                    ci = new CultureInfo(Settings.Language);
                }
                else
                {
                    ci = new CultureInfo(Settings.LanguageId);
                }

                _LocalisationResolver = new LocalisationResolver(ci, rootpath, true);

                LanguageChanged = false;
            }

            Debug.Assert(null != _LocalisationResolver, "null != LocalisationResolver");

            return _LocalisationResolver;
        }

        /// <summary>
        /// Built once and kept in the public property, so a value assigned from outside is returned
        /// instead of a new resolver.
        /// </summary>
        public override IDocumentationResolver CreateDocumentationResolver()
        {
            if (DocumentationResolver == null)
            {
                var pathresolver = this.CreateRennetorPathResolver();
                string rootpath = pathresolver.GetRennetorPath();
                Debug.Assert(null != rootpath, "null != rootpath");

                DocumentationResolver = new DocumentationResolver(rootpath);
            }
            return DocumentationResolver;
        }

        public ILockSelector CreateLockSelector(string user, string time)
        {
            return new LockSelector(CreateLocalisationResolver(), user, time);
        }
        
        public IParticlesSelector CreateParticlesSelector(IDialogProperties dialogProperties, IRennetorModelService rennetorModelService, string[] particleDatasetTags)
        {
            return new ParticlesSelector(CreateLocalisationResolver(), rennetorModelService, dialogProperties, particleDatasetTags);
        }
        
        public IInterpolationSelector CreateInterpolationSelector(IRennetorModelService rennetorModelService, IInterpolationCommentData interpolationData)
        {
            return new InterpolationSelector(this, rennetorModelService, interpolationData);
        }

        public ITablesFormSelector CreateTablesFormSelector(IRennetorModelService rennetorModelService)
        {
            return new TablesFormSelector(this, rennetorModelService);
        }

        public IFunctionSelector CreateFunctionSelector(string[] names)
        {
            return new FunctionSelector(CreateLocalisationResolver(), names);
        }

        public IDerivedValuesSelector CreateDerivedValuesSelector(IDialogProperties dialogProperties, string[] namesList, IRennetorModelService rennetorModelService)
        {
            return new DerivedValuesSelector(CreateLocalisationResolver(), dialogProperties, namesList, rennetorModelService);
        }

        public IVariablesSelector CreateVariablesSelector(string[] nameslist)
        {
            return new VariablesSelector(nameslist);
        }

        public IPointSelector CreatePointSelector(IRennetorModelService rennetorModelService)
        {
            return new PointSelector(this, rennetorModelService);
        }

        public IPlotGroupSelector CreatePlotGroupSelector(IRennetorModelService rennetorModelService, string plotGroupTag)
        {
            return new PlotGroupSelector(this, rennetorModelService, plotGroupTag);
        }
     
        public IDefinitionsUpdateSelector CreateParameterUpdateSelector(Microsoft.Office.Interop.Excel.Range[] ranges)
        {
            return new DefinitionsUpdateSelector(this, ranges);
        }

        public IModelLoader CreateModelLoader(ILiveLinkRibbon ribbon)
        {
            return new ModelLoader(this, ribbon, this.Globals);
        }

        public IModelImageLoader CreateModelImageLoader()
        {
            return new ModelImageLoader(this, this.Settings);
        }

        #endregion

        #region Create Util
        
        public IExcelRangeUtil CreateExcelRangeUtil()
        {
            return new ExcelRangeUtil(this, this.Settings);
        }

        /// <summary>
        /// Each call returns a new ExcelUtil; a ResultAction keeps its own and disposes it in
        /// Dispose.
        /// </summary>
        public IExcelUtil CreateExcelUtil()
        {
            return new ExcelUtil(this, this.Settings, this.Globals);
        }

        /// <summary>
        /// Relies on the Ribbon property having been set, unlike the overload that takes the ribbon
        /// as a parameter.
        /// </summary>
        public RennetorConnectionService CreateRennetorConnectionService()
        {
            return new RennetorConnectionService(this.Globals, this.Ribbon, this.CreateLocalisationResolver(), this.CreateDialogService(), CreateModelUtility());
        }

        /// <summary>
        /// Makes sure a localisation resolver is cached before the lock resolver receives this
        /// builder.
        /// </summary>
        public IModelFileLockResolver CreateModelFileLockResolver()
        {
            if (_LocalisationResolver == null)
            {
                CreateLocalisationResolver();
            }
            return new ModelFileLockResolver(this, new FileLockResolver());
        }

        public IFileNameCommentResolver CreateFileNameCommentResolver()
        {
            IExcelUtil excelUtil = this.CreateExcelUtil();
            IPropertiesUtil propertiesUtil = this.CreatePropertyUtil();
            return new FileNameCommentResolver(excelUtil, propertiesUtil);
        }
        #endregion
        #region create Action
        /// <summary>
        /// Each call returns a new ResultAction that creates its own constants, Excel utility and
        /// active-workbook helper from this builder.
        /// </summary>
        public IResultAction CreateResultAction()
        {
            return new ResultAction(this);
        }
        #endregion

        #region Create ParameterTable
        public IParameterTable CreateParameterTable()
        {
            return new ParameterTable();
        }
        #endregion

        /// <summary>
        /// Overrides the core version so the active-workbook helper is bound to this builder's
        /// Globals.
        /// </summary>
        public override IExcelActive CreateExcelActive()
        {
            return new ExcelActive(this.Globals);
        }

        public IModelBackstageStatus CreateModelBackstageStatusResolver()
        {
            return new ModelBackstageStatus(this, this.Globals);
        }
        #endregion
    }

}
