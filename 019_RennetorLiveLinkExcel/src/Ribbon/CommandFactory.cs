/*
 * Turns a ribbon control id into a fresh command object on every call, passing each command the
 * shared builder, ribbon, globals and settings it needs. Ids are matched in two stages: first
 * those that work with or without an open model, then, only if the globals hold a current model,
 * those that act on it. Dynamic menu items are matched by id prefix and also receive the menu
 * item's tag. An id that matches nothing yields null, so callers must be ready for that.
 */
using System.Diagnostics;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Maps the ribbon's control ids to their commands. Commands on the model get the current one.
    /// </summary>
    public class CommandFactory : ICommandFactory
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly IExcelAddinGlobals _Globals;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly IExcelAddinSettings _Settings;

        /// <summary>
        /// Stores the collaborators as given, without checks; every command created later shares
        /// these same instances.
        /// </summary>
        public CommandFactory(IRibbonServiceBuilder builder, IExcelAddinGlobals globals, ILiveLinkRibbon ribbon, IExcelAddinSettings settings)
        {
            _Builder = builder;
            _Globals = globals;
            _Ribbon = ribbon;
            _Settings = settings;
        }

        /// <summary>
        /// Null when no model list exists yet or the list has no current model; it is read afresh
        /// each time, so a command gets whichever model is current when the command is created.
        /// </summary>
        private IRennetorModelService Model
        {
            get { return _Globals.RennetorModels == null ? null : _Globals.RennetorModels.GetCurrentModel(); }
        }

        public ICommand Create(string id)
        {
            // Ids here need no open model, but the material commands still receive Model, which
            // can be null at this point.
            switch (id)
            {
                case "model_connect": return new ModelConnect(_Builder, _Ribbon, _Globals, _Settings);
                case "close_rennetor": return new CloseRennetor(_Builder, _Ribbon, _Globals);
                case "model_import_application": return new ModelImportApplicationFromServer(_Builder, _Ribbon, _Globals, _Settings);
                case "model_remove_applications": return new ModelRemoveApplicationsFromServer(_Builder, _Ribbon, _Globals, _Settings);
                case "model_run_application": return new ModelRunApplication(_Builder, _Ribbon, _Globals, _Settings);
                case "model_rennetor_server": return new ModelRennetorServer(_Builder);
                // The flag is the only difference between open and reopen.
                case "model_open": return new ModelOpen(_Builder, _Ribbon, _Globals, false);
                case "model_reopen": return new ModelOpen(_Builder, _Ribbon, _Globals, true);
                case "break_link": return new BreakLink(_Builder);
                case "material_settings": return new MaterialSettings(_Builder, _Ribbon);
                case "material_new": return new MaterialNew(_Builder, Model, _Ribbon);
                case "material_append": return new MaterialAppend(_Builder, Model, _Ribbon);
                case "materialexport": return new MaterialExport(_Builder, Model, _Ribbon);
                case "material_batch": return new MaterialBatch(_Builder, Model, _Ribbon);
                case "documentation": return new DocumentationOpen(_Builder, _Ribbon);
                case "help": return new HelpOpen(_Builder, _Ribbon);
                case "model_status": return new ModelStatus(_Ribbon);
                case "open_preferences": return new OpenPreferences(_Builder, _Settings);
            }

            // The rest work on the current model.
            var model = Model;
            // With no current model every remaining id returns null, so an unknown id then logs
            // this message instead of the one at the end; Debug.WriteLine only writes in debug
            // builds.
            if (model == null)
            {
                Debug.WriteLine(string.Format("No current model for: {0}", id));
                return null;
            }

            switch (id)
            {
                // Each save command gets its own plot manager, built from the settings as they are
                // now.
                case "model_save": return new ModelSave(_Builder, model, CreatePlotManager(model), _Ribbon);
                case "model_saveas": return new ModelSaveAs(_Builder, model, CreatePlotManager(model), _Ribbon);
                // PlotGroupTag is read from the ribbon when the command is built, not when it
                // runs.
                case "insert_graphics": return new InsertGraphics(_Builder, model, _Ribbon, _Ribbon.PlotGroupTag, _Settings);
                // The two flags are all that separates the three parameter ids: all is
                // false/false, extern is true/false, results is false/true.
                case "parameters_all": return new ParameterSettings(_Builder, model, _Settings, false, false);
                case "parameters_extern": return new ParameterSettings(_Builder, model, _Settings, true, false);
                case "results_parameters_all": return new ParameterSettings(_Builder, model, _Settings, false, true);
                case "variables_all": return new VariableSettings(_Builder, model, _Settings);
                case "variables_extern": return new VariableExtern(_Builder, model, _Settings);
                case "variables_select": return new VariableSelect(_Builder, model, _Settings);
                case "function": return new FunctionSettings(_Builder, model);
                case "update_definitions": return new SolverUpdate(_Builder, model, _Settings);
                case "update_definitions_all": return new SolverUpdateAll(_Builder, model, _Settings);
                case "update_definitions_selected": return new SolverUpdateSelected(_Builder, model, _Settings);
                case "plot_geom": return new PlotGeom(_Builder, model, _Ribbon, _Settings);
                case "plot_mesh": return new PlotMesh(_Builder, model, _Settings);
                case "study_compute": return new SolverCompute(_Builder, model, _Ribbon, _Settings);
                case "study_sweep": return new SolverSweep(_Builder, model, _Ribbon, _Settings);
                case "plotgroups_plotsettings": return new PlotSettings(_Builder, model, _Ribbon.PlotGroupTag);
                case "results_derived": return new ResultsDerived(_Builder, model);
                case "results_pointdata": return new ResultsEvalPoint(_Builder, model);
                case "results_particle": return new ResultsParticle(_Builder, model);
                case "results_interp": return new ResultsInterpolation(_Builder, model);
                case "results_tables": return new ResultsTable(_Builder, model, _Settings);
                case "results_update": return new ResultsUpdate(_Builder, model, _Settings);
                case "results_clear_and_evaluate_all": return new ResultsClearAndEvaluateAll(_Builder, model, _Settings);
            }

            Debug.WriteLine(string.Format("No command for: {0}", id));
            return null;
        }

        /// <summary>
        /// Checks for a current model before looking at the id, so with no model every dynamic
        /// item, known or not, gives null.
        /// </summary>
        public ICommand CreateDynamic(string id, string tag)
        {
            var model = Model;
            if (model == null)
            {
                return null;
            }

            // Prefixes rather than whole ids are matched, so any id starting with
            // dynamicmenu_geom, such as dynamicmenu_geom2, lands here; the first matching prefix
            // wins.
            if (id.StartsWith("dynamicmenu_geom"))
            {
                return new PlotGeomDynamic(_Builder, model, _Ribbon, tag, _Settings);
            }
            if (id.StartsWith("dynamicmenu_mesh"))
            {
                return new PlotMeshDynamic(_Builder, model, tag, _Settings);
            }
            if (id.StartsWith("dynamicmenu_study"))
            {
                return new SolveStudyDynamic(_Builder, model, _Ribbon, tag, _Settings);
            }
            if (id.StartsWith("dynamicmenu_plotgroups"))
            {
                return new PlotResultDynamic(_Builder, model, _Ribbon, tag);
            }
            return null;
        }

        /// <summary>
        /// Copies ShowProgress and GeometryDetail at creation, so later settings changes do not
        /// reach an existing manager.
        /// </summary>
        private IPlotManager CreatePlotManager(IRennetorModelService model)
        {
            return new PlotManager(_Builder, model, _Settings.ShowProgress, _Settings.GeometryDetail);
        }
    }
}
