/*
 * Acts as the COM-visible ribbon extension for the Excel add-in. Office first asks it for the
 * ribbon XML, then calls its public callbacks for labels, tips, images, enable and visibility
 * states, dynamic menu content and button clicks. Init must run first: it creates the globals, the
 * service builder, the connection service, the control state builder and the command factory, and
 * it fills the control-to-resource id map that every text callback reads. The localisation,
 * documentation and backstage status resolvers are created through the builder on first use and
 * then kept in fields. EnableControls, UpdateRibbon and SetMenusAndButtons rewrite the shared
 * state dictionaries, and a later Invalidate makes Office query the callbacks again, while a timer
 * started on ribbon load polls Excel so that every control reads as disabled during editing mode.
 */
namespace Rennetor.LiveLink.Excel.Ribbon {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Rennetor.LiveLink.Excel.Core;
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using Rennetor.LiveLink.Excel.Core.Util;
    using Microsoft.Office.Core;
    using Rennetor.LiveLink.Excel.Ribbon.Properties;

    /// <summary>
    /// Class that provides the functionality to manage the ribbon in Excel.
    /// </summary>
    [ComVisible(true)]
    public class Ribbon : IRibbonExtensibility, ILiveLinkRibbon
    {
        /// <summary>
        /// Last editing-mode state the timer saw. Each tick compares against it, so the ribbon is
        /// invalidated only when the state actually flips, not every 500 ms.
        /// </summary>
        private bool _IsInEditingMode;
        /// <summary>
        /// Supplies the tab caption that ribbonLabel returns.
        /// </summary>
        private readonly IConstants _Constants = new Constants();

        /// <summary>
        /// Holds the state of the EnableControl for the controls listed in the Ribbon
        /// </summary>
        private IDictionary<string, bool> _ControlEnableState = new Dictionary<string, bool>();

        /// <summary>
        /// Holds the state of the IsVisible for the controls listed in the Ribbon
        /// </summary>
        private IDictionary<string, bool> _ControlVisibleState = new Dictionary<string, bool>();

        /// <summary>
        /// Map of resource IDs keyed by ribbon control IDs.
        /// </summary>
        private StringDictionary _ControlIDMap = new StringDictionary();

        /// <summary>
        /// Holds the text, screentip and supertip of the filename label. UpdateRibbon and SetNoFile
        /// write it, and the three GetFilename callbacks read it.
        /// </summary>
        private FileNameControlState _FilenameControlState = new FileNameControlState();
        /// <summary>
        /// Dynamic menu XML keyed by control id and served by GetContent. SetMenusAndButtons
        /// replaces the whole object rather than editing it.
        /// </summary>
        private DynamicMenuContent _DynamicMenuContent = new DynamicMenuContent();
        private string _PlotGroupTag = "";
        /// <summary>
        /// Read by GetModelStatusTableVisible. RefreshBackstageModelStatus sets it from the
        /// backstage resolver's IsModelLoaded flag.
        /// </summary>
        public bool ModelStatusTableVisible;
        private readonly IExcelAddinSettings _Settings = new ExcelAddinSettings();
        /// <summary>
        /// Assigned in Ribbon_Load. Every Invalidate call in this class goes through it, so those
        /// calls depend on Office having loaded the ribbon first.
        /// </summary>
        private IRibbonUI _Ribbon;
        /// <summary>
        /// Created by whichever backstage callback or refresh runs first, then reused by all of
        /// them.
        /// </summary>
        private IModelBackstageStatus _ModelBackstageStatusResolver;

        /// <summary>
        /// Control ids whose commands RibbonClickCallback creates without checking that the server
        /// is running. Every id not in this list gets a command only when the server check
        /// succeeds.
        /// </summary>
        private List<string> _DisconnectedCommands = new List<string>
        {
            "model_connect",
            "model_run_application",
            "model_rennetor_server",
            "model_open",
            "model_reopen",
            "break_link",
            "open_preferences",
            "material_settings",
            "material_new",
            "material_append",
            "material_batch",
            "documentation",
            "help",
            "model_status"
        };

        // Service instances.
        private IDocumentationResolver _DocumentationResolver;
        /// <summary>
        /// Set in Init. GetCustomUI and the editing-mode check dereference it, so Init has to run
        /// before Office asks for the ribbon XML.
        /// </summary>
        private IExcelAddinGlobals _Globals;
        private IRibbonServiceBuilder _Builder;
        /// <summary>
        /// Shared by all label, tip and status callbacks. It is created on first need and replaced
        /// by SetLanguage.
        /// </summary>
        private ILocalisationResolver _Localisation;
        private ICommandFactory _CommandFactory;
        private IRibbonControlStateBuilder _ControlState;
        private IRennetorConnectionService _ConnectionService;

        public string PlotGroupTag
        {
            get { return _PlotGroupTag; }
            set { _PlotGroupTag = value; }
        }

        // Used for automation: Should we show the backstage
        public bool IsBackstageShown { get; set; }

        /// <summary>
        /// Tab caption taken from the constants object, with an empty string as the fallback.
        /// </summary>
        private string ribbonLabel
        {
            get
            {
                if (_Constants != null)
                    return _Constants.RibbonTabText;
                else
                    return string.Empty;
            }
        }

        public IRibbonServiceBuilder Builder => this._Builder;

        public IRibbonUI RibbonUI => this._Ribbon;

        /// <summary>
        /// Creates the status resolver if needed, refreshes it, and copies its IsModelLoaded flag
        /// into ModelStatusTableVisible. It then invalidates the ribbon so the status table's
        /// visibility callback is asked again.
        /// </summary>
        public void RefreshBackstageModelStatus()
        {
            if (_ModelBackstageStatusResolver == null)
            {
                _ModelBackstageStatusResolver = _Builder.CreateModelBackstageStatusResolver();
            }

            _ModelBackstageStatusResolver.RefreshStatus();

            ModelStatusTableVisible = _ModelBackstageStatusResolver.IsModelLoaded;
            _Ribbon.Invalidate();
        }

        /// <summary>
        /// Does no work; all services and maps are set up in Init.
        /// </summary>
        public Ribbon()
        {
        }

        /// <summary>
        /// Shows the help document at the right topic marker
        /// </summary>
        /// <param name="topicMarker"></param>
        public void ShowHelp(string topicMarker)
        {
            // The documentation resolver is built on the first help request and kept for later
            // ones.
            if (_DocumentationResolver == null)
            {
                _DocumentationResolver = _Builder.CreateDocumentationResolver();
            }

            _DocumentationResolver.ShowHelp(topicMarker);
        }

        #region IRibbonExtensibility Members

        /// <summary>
        /// Defines the XML document that declares the customized UI for the add-in
        /// </summary>
        /// <param name="ribbonID"></param>
        /// <returns></returns>
        public string GetCustomUI(string ribbonID)
        {
            // Prevent warning dialog "Microsoft Office Excel cannot start the application" if Excel is started
            // programmatically using COM automation.
            if (!this._Globals.ThisAddIn.IsStartedByAutomation)
            {
                // The filter in place before this registration is written to oldMessageFilter on
                // the add-in object, where it stays available after the call.
                Debug.WriteLine("CoRegisterMessageFilter");
                NativeMethods.CoRegisterMessageFilter(this._Globals.ThisAddIn, out this._Globals.ThisAddIn.oldMessageFilter);
            }

            Debug.WriteLine("Excel GetCustomUI called... composing Ribbon XML about to start");

            // Returns the embedded ribbon markup. GetResourceText yields null if no manifest
            // resource has exactly this name.
            return this.GetResourceText("ExcelAddIn1.Ribbon.xml");
        }

        /// <summary>
        /// Called when the UI is loaded
        /// initializes the member object that enables manipulation of the ribbon
        /// </summary>
        /// <param name="ribbonUI"></param>
        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            // Keeps the ribbon handle for later Invalidate calls. It then starts a Windows Forms
            // timer that fires every 500 ms; its Tick handler runs on the UI thread through the
            // message loop.
            _Ribbon = ribbonUI;
            var timer = new Timer();
            timer.Interval = 500;
            timer.Tick += timer_Tick;
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // When Excel's editing state differs from the stored flag, the flag is flipped and the
            // ribbon invalidated. Office then calls GetEnableState again, which returns false for
            // every control for as long as editing lasts.
            if (IsInEditingMode() != _IsInEditingMode)
            {
                _IsInEditingMode = !_IsInEditingMode;
                _Ribbon.Invalidate();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the services in dependency order: the globals, then the builder that hands them
        /// out, then the connection service and control state builder. It then loads the id map and
        /// finally creates the command factory, which takes the builder, globals, this ribbon and
        /// settings.
        /// </summary>
        public void Init()
        {
            this._Globals = new ExcelAddinGlobals();

            _Builder = new RibbonServiceBuilder
            {
                Settings = this._Settings,
                Globals = this._Globals,
                Ribbon = this,
            };

            this._ConnectionService = new RennetorConnectionService(this._Globals, this, new DialogService());
            this._ControlState = new RibbonControlStateBuilder(this);
            // Replaces the empty dictionaries created with the fields by the enable and visibility
            // maps exposed by the control state builder.
            this._ControlEnableState = _ControlState.ControlEnableState;
            this._ControlVisibleState = _ControlState.ControlVisibleState;

            // build a lookup table of control ids to resource ids.
            PopulateControlIDMap("ExcelAddIn1.Resources.ControlIdMap.txt");

            _CommandFactory = new CommandFactory(_Builder, _Globals, this, _Settings);
        }

        bool IsInEditingMode()
        {
            // Excel counts as in editing mode whenever it reports the built-in FileNewDefault
            // command as disabled.
            return _Globals.ThisAddIn.Application.CommandBars.GetEnabledMso("FileNewDefault") == false;
        }

        public bool GetEnableState(IRibbonControl control)
        {
            // While editing, every control reads as disabled whatever the stored state says;
            // otherwise the value comes straight from the enable map by control id.
            if (_IsInEditingMode)
                return false;

            // Use current state to enable/disable controls.
            return this._ControlEnableState[control.Id];
        }

        /// <summary>
        /// Visibility comes straight from the visibility map, with no editing-mode override.
        /// </summary>
        public bool GetVisibilityState(IRibbonControl control)
        {
            return this._ControlVisibleState[control.Id];
        }

        /// <summary>
        /// Ribbon entry point for clicks. It hands the id to the string overload, which internal
        /// code can also call with a bare id.
        /// </summary>
        public void RibbonClickCallback(IRibbonControl control)
        {
            this.RibbonClickCallback(control.Id);
        }

        internal void RibbonClickCallback(string controlId)
        {
            // The localisation resolver and model utility exist before any command is created. The
            // resolver is also handed to the connection service on every click.
            if (this._Localisation == null)
            {
                this._Localisation = this._Builder.CreateLocalisationResolver();
            }

            this._ConnectionService.Localisation = this._Localisation;

            if (this._ConnectionService.ModelUtil == null)
            {
                this._ConnectionService.ModelUtil = this._Builder.CreateModelUtility();
            }

            ICommand command = null;
            // For example, "model_connect" gets its command at once, while "model_save" gets one
            // only if IsServerRunning(true) reports a running server.
            if (_DisconnectedCommands.Contains(controlId))
            {
                command = _CommandFactory.Create(controlId);
            }
            else
            {
                var isServerRunning = _ConnectionService.IsServerRunning(true);
                if (isServerRunning)
                {
                    command = _CommandFactory.Create(controlId);
                }
                else
                {
                    // The server is not running, but the client application
                    // believes it is connected. Set the connected status to false,
                    // and update the ribbon controls.
                    if (_Globals.IsConnected)
                    {
                        _Globals.IsConnected = false;
                        // EnableControls checks the server again. If it is still down,
                        // hasCurrentModel stays false while the enable states are rebuilt.
                        this.EnableControls(true, true);
                    }
                }
            }

            // If we have a command for this action, execute it.
            if (command != null)
            { 
                // If no command was produced, because the server was down or the factory returned
                // null, the click ends here without further effect.
                command.Execute();
            }
        }

        /// <summary>
        /// This method is called from the overarching dynamic menu. It finds out if the server is running otherwise paste and 
        /// plot commands cannot be invoked
        /// </summary>
        /// <param name="control"></param>
        public void DynamicMenuItemSelected(IRibbonControl control)
        {
            ICommand command = null;
            // Nothing runs when the server is down. All four recognised id prefixes pass the
            // control id and its Tag to CreateDynamic; any other id is only logged.
            if (_ConnectionService.IsServerRunning(true))
            {
                if (control.Id.StartsWith("dynamicmenu_geom"))
                {
                    command = _CommandFactory.CreateDynamic(control.Id, control.Tag);
                }
                else if (control.Id.StartsWith("dynamicmenu_mesh"))
                {
                    command = _CommandFactory.CreateDynamic(control.Id, control.Tag);
                }
                else if (control.Id.StartsWith("dynamicmenu_study"))
                {
                    command = _CommandFactory.CreateDynamic(control.Id, control.Tag);
                }
                else if (control.Id.StartsWith("dynamicmenu_plotgroups"))
                {
                    command = _CommandFactory.CreateDynamic(control.Id, control.Tag);
                }
                else
                {
                    Debug.WriteLine(string.Format("Dynamic menu item type not found for: {0}", control.Id));
                }

                if (command != null)
                {
                    command.Execute();
                }
            }
        }

        /// <summary>
        /// Each text callback appends a suffix to the control id, maps the result through the
        /// control-to-resource table, and localises the mapped id. For example, control
        /// "model_save" looks up "model_save_screentip", and the resource id found there goes to
        /// LocalizeAndCapitalize.
        /// </summary>
        public string GetScreentip(IRibbonControl control)
        {
            if (this._Localisation == null)
            {
                this._Localisation = this._Builder.CreateLocalisationResolver();
            }


            return this._Localisation.LocalizeAndCapitalize(GetLabelID(string.Concat(control.Id, "_screentip")), false);
        }

        /// <summary>
        /// Supertips are localised with Localize, without the capitalising step used for screentips
        /// and labels.
        /// </summary>
        public string GetSupertip(IRibbonControl control)
        {
            if (this._Localisation == null)
            {
                this._Localisation = this._Builder.CreateLocalisationResolver();
            }

            return this._Localisation.Localize(GetLabelID(string.Concat(control.Id, "_supertip")));
        }

        /// <summary>
        /// Descriptions follow the same suffix-and-map lookup with "_description" and plain
        /// localisation.
        /// </summary>
        public string GetDescription(IRibbonControl control)
        {
            if (this._Localisation == null)
            {
                this._Localisation = this._Builder.CreateLocalisationResolver();
            }

            return this._Localisation.Localize(GetLabelID(string.Concat(control.Id, "_description")));
        }

        /// <summary>
        /// The assertions act only in debug builds; a release build returns an empty localised
        /// label unchanged.
        /// </summary>
        public string GetLabel(IRibbonControl control)
        {
            if (this._Localisation == null)
            {
                this._Localisation = this._Builder.CreateLocalisationResolver();
            }

            Debug.Assert(null != this._Localisation, "null != _Localisation");

            var result = this._Localisation.LocalizeAndCapitalize(GetLabelID(string.Concat(control.Id, "_label")), false);

            Debug.Assert(!string.IsNullOrEmpty(result), "!String.IsNullOrEmpty(result)");

            return result;
        }

        /// <summary>
        /// Keytips return the mapped value itself, with no localisation step.
        /// </summary>
        public string GetKeytip(IRibbonControl control)
        {
            return GetLabelID(string.Concat(control.Id, "_keytip"));
        }

        /// <summary>Called when content for the dynamic parts of the menus are required.
        /// Used for studies, geometries, mesh and plot groups.</summary>
        public string GetContent(IRibbonControl control)
        {
            // Looks up the dynamic menu markup stored for this control id, as produced by the last
            // SetMenusAndButtons call.
            return this._DynamicMenuContent[control.Id];
        }

        /// <summary>
        /// Gets the label for the filename
        /// </summary>
        public string GetFilenameText(IRibbonControl control)
        {
            return _FilenameControlState.Text;
        }

        /// <summary>
        /// Gets the screen tip for the filename
        /// </summary>
        public string GetFilenameScreentip(IRibbonControl control)
        {
            return _FilenameControlState.ScreenTip;
        }

        /// <summary>
        /// Gets the super tip for the filename
        /// </summary>
        public string GetFilenameSupertip(IRibbonControl control)
        {
            return _FilenameControlState.SuperTip;
        }

        /// <summary>
        /// Group controls share the icon of their first command; for example, "group_file" and
        /// "model_open" both get the open icon. An id without a case gets a placeholder icon plus a
        /// debug message, so this method never returns null.
        /// </summary>
        public object GetImage(IRibbonControl control)
        {
            object image = null;
            switch (control.Id)
            {
                // via Server group
                case "group_server_menu":
                case "model_connect":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_client_server_32;
                    break;
                case "model_import_application":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_import_model_from_server_32;
                    break;
                case "model_remove_applications":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_remove_models_from_server_32;
                    break;
                // via Applications group
                case "group_applications_menu":
                case "applications":
                case "model_run_application":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_run_application_32;
                    break;
                case "model_rennetor_server":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_rennetor_server_32;
                    break;
                case "model_status":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_rennetor_modelroot;
                    break;
                // via File group
                case "group_file":
                case "model_open":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_open_32;
                    break;
                case "model_reopen":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_open_linked_32;
                    break;
                case "group_open_menu":
                case "button_open":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_open_32;
                    break;
                case "group_save_menu":
                case "model_save":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_save_32;
                    break;
                case "model_saveas":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_save_as_32;
                    break;
                case "insert_graphics":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_file_graphics;
                    break;
                // via Edit group
                case "group_edit":
                case "break_link":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_removecomment;
                    break;
                case "open_preferences":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_preferences_32;
                    break;
                // via Settings group
                case "results_parameters_all":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_result_parameter;
                    break;
                case "group_settings":
                case "parameters_all":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_parameters;
                    break;
                case "parameters_extern":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_parameters_filter;
                    break;
                case "variables_all":
                case "variables_menu":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_variable;
                    break;
                case "variables_extern":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_variables_filter;
                    break;
                case "variables_select":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_variables_select;
                    break;
                case "function":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_function;
                    break;
                case "update_definitions":
                case "update_definitions_menu":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_settings_update;
                    break;
                case "update_definitions_all":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_updateall;
                    break;
                case "update_definitions_selected":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_update_selected;
                    break;
                // via View group
                case "group_view":
                case "plot_geom":
                case "dynamicmenu_geom":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_geometry;
                    break;
                case "plot_mesh":
                case "dynamicmenu_mesh":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_mesh;
                    break;
                case "study_compute":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_solver_compute;
                    break;
                case "study_sweep":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_sweep_settings;
                    break;
                case "group_study":
                case "dynamicmenu_study":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_study;
                    break;
                case "group_plotgroups":
                case "dynamicmenu_plotgroups":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_plotgroup;
                    break;
                case "plotgroups_plotsettings":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_plotsettings;
                    break;
                // via Results group
                case "group_results":
                case "results_derived":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_derivedvalues;
                    break;
                case "results_pointdata":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_pointevaluation;
                    break;
                case "results_particle":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_particles;
                    break;
                case "results_interp":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_interpolation;
                    break;
                case "results_tables":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_tables;
                    break;
                case "results_update":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_results_update;
                    break;
                case "results_clear_and_evaluate_all":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_clear_and_evaluate_all_32;
                    break;
                // via Materials group
                case "material_settings":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_material_constant;
                    break;
                case "materialexport":
                case "material_new":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_material_new;
                    break;
                case "material_append":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_material_append;
                    break;
                case "material_batch":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_material_multiple;
                    break;
                // via Help group
                case "group_help":
                case "documentation":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_help_desk;
                    break;
                case "help":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_dynamic_help;
                    break;
                case "close_rennetor":
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_close_rennetor;
                    break;
                default:
                    image = global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.llexcel_material_undefined;
                    Debug.WriteLine(string.Format("Cannot find icon for: {0}", control.Id));
                    break;
            }
            return image;
        }

        public bool GetModelStatusTableVisible(IRibbonControl control)
        {
            return ModelStatusTableVisible;
        }

        /// <summary>
        /// Serves both the key labels and the value labels of the backstage status table from the
        /// resolver's status data. The description control is answered directly from the resolver.
        /// </summary>
        public string GetModelStatusLabel(IRibbonControl control)
        {
            if (_ModelBackstageStatusResolver == null)
            {
                _ModelBackstageStatusResolver = _Builder.CreateModelBackstageStatusResolver();
            }

            if (control.Id == "model_status_description")
                return _ModelBackstageStatusResolver.Description;

            // Get the total length of string needed to display the description
            int minimumDescriptionLength = 80;

            // Get the label of the control except the part _value to compare it with the keys of model status description
            var controlKey = control.Id.Replace("model_status_", "").Replace("_value", "");
            // _Localisation is created here if no other localising callback has created it yet.
            // For example, the id
            // "model_status_nodes_value" becomes the key "nodes", which is localised and then
            // upper-cased for a case-insensitive match.
            if (this._Localisation == null)
            {
                this._Localisation = this._Builder.CreateLocalisationResolver();
            }
            var controlKeyUpper = _Localisation.Localize(controlKey).ToUpper();

            // Retrieve the keyValue pair
            var modelStatusKeyValue =
                _ModelBackstageStatusResolver.GetStatusData()
                .Where(kvp => kvp.Key.ToUpper() == controlKeyUpper)
                .FirstOrDefault();

            // When no status entry matches the localised key, a string of 80 asterisks is
            // returned, the minimum description length set above.
            if (modelStatusKeyValue == null)
            {
                return "".PadRight(minimumDescriptionLength, '*');
            }

            // Value controls show a single tab instead of the value while no model is loaded. Key
            // controls show the key as stored in the status data, not the localised lookup key.
            if (control.Id.EndsWith("_value"))
            {
                if (_ModelBackstageStatusResolver.IsModelLoaded == false)
                    return "\t";

                return modelStatusKeyValue.Value;
            }
            else
                return modelStatusKeyValue.Key;
        }

        /// <summary>
        /// It returns the bullet image
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public object GetBulletImage(IRibbonControl control)
        {
            return global::Rennetor.LiveLink.Excel.Ribbon.Properties.Resources.BillboardBullet;
        }

        /// <summary>
        /// It returns the model status image(connected locally or to server) using the model status resolver
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public object GetModelStatusImage(IRibbonControl control)
        {
            // Creates the resolver on first use, like the other backstage callbacks, and returns
            // its current image.
            if (_ModelBackstageStatusResolver == null)
            {
                _ModelBackstageStatusResolver = _Builder.CreateModelBackstageStatusResolver();
            }

            return _ModelBackstageStatusResolver.Image;
        }

        public object GetModelStatusServerPortInformation(IRibbonControl control)
        {
            // Same lazy creation; the port information is returned as an object, straight from the
            // resolver.
            if (_ModelBackstageStatusResolver == null)
            {
                _ModelBackstageStatusResolver = _Builder.CreateModelBackstageStatusResolver();
            }

            return _ModelBackstageStatusResolver.ServerPortInformation;
        }

        /// <summary>
        /// Used for tab label.
        /// </summary>
        public string GetTabLabel(IRibbonControl control)
        {
            return ribbonLabel;
        }

        /// <summary>
        /// Called when the backstage is first shown
        /// </summary>
        /// <param name="contextObject"></param>
        public void OnShowBackstage(object contextObject)
        {
            // The flag is set before the refresh, and the refresh itself invalidates the ribbon so
            // the status table is redrawn.
            IsBackstageShown = true;
            RefreshBackstageModelStatus();
        }

        /// <summary>
        /// Called when the backstage is hidden
        /// </summary>
        /// <param name="contextObject"></param>
        public void OnHideBackstage(object contextObject)
        {
            // Only the flag changes; the status resolver and the table visibility are left as they
            // are.
            IsBackstageShown = false;
        }

        /// <summary>
        /// Provides help information for the group save menu
        /// </summary>
        /// <param name="control">the menu bar entry </param>
        /// <param name="itemIndex">index to identify the menu entry </param>
        /// <returns></returns>
        public string GetHelperText(IRibbonControl control, int itemIndex)
        {
            // Only "group_save" has helper text. Item 0 maps to the model_save description and
            // every other index to model_saveas; any other control id gets an empty string.
            string result = String.Empty;

            if (this._Localisation == null)
            {
                this._Localisation = this._Builder.CreateLocalisationResolver();
            }

            switch (control.Id)
            {
                case "group_save":
                    if (itemIndex == 0)
                    {
                        result = this._Localisation.LocalizeAndCapitalize(GetLabelID(string.Concat("model_save", "_description")), false);
                    }
                    else
                    {
                        result = this._Localisation.LocalizeAndCapitalize(GetLabelID(string.Concat("model_saveas", "_description")), false);
                    }
                    break;
            }
            return result;
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Maps controlIds to label resource ids
        /// </summary>
        /// <param name="controlID">controlId</param>
        /// <returns></returns>
        private string GetLabelID(string controlID)
        {
            // Returns the mapped resource id. When the key is absent it returns the literal text
            // "controlID not found", so callers pass that placeholder on to localisation instead
            // of receiving null.
            try
            {
                if (_ControlIDMap.ContainsKey(controlID))
                {
                    return _ControlIDMap[controlID];
                }
                else
                {
                    Debug.WriteLine(String.Format("controlIDMap key not found: {0}", controlID));
                    return "controlID not found";
                }
            }
            catch (KeyNotFoundException e)
            {
                Debug.WriteLine(e);
                Debug.WriteLine(String.Format("controlIDMap key not found: {0}", controlID));
                return "controlID not found";
            }
        }

        /// <summary>
        /// Populates a String Dictionary mapping to label resource ids. Makes localization flexible to control changes.
        /// </summary>
        /// <param name="resourceName">name of the resource file.</param>
        private void PopulateControlIDMap(string resourceName)
        {
            // Scans the manifest resource names for an exact, case-sensitive match. If none
            // matches, the map stays empty and every text lookup yields the not-found placeholder.
            var asm = Assembly.GetExecutingAssembly();
            Debug.Assert(null != asm, "null != asm");
            var resourceNames = asm.GetManifestResourceNames();
            Debug.Assert(null != resourceNames, "null != resourceNames");
            Debug.Assert(resourceNames.Length > 0, "resourceNames.Length > 0");
            for (int i = 0; i < resourceNames.Length; i++)
            {
                if (String.Compare(resourceName, resourceNames[i]) == 0)
                {
                    using (StreamReader sr = new StreamReader(asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (sr != null)
                        {
                            while (!sr.EndOfStream)
                            {
                                var line = sr.ReadLine();
                                // skip commented lines that begin with '#'
                                if (!line.StartsWith("#"))
                                {
                                    // Parse the line using the format: control_id=resource_id.
                                    // Add the control_id and resource_id as a Key-Value pair.
                                    var index = line.IndexOf('=');
                                    // The split is at the first '=', so a value may itself contain
                                    // '='; for example, " a_label = Save=As " gives key "a_label"
                                    // and value "Save=As". Blank lines and lines without '=' are
                                    // ignored, and a line with spaces before its '#' is not
                                    // treated as a comment.
                                    if (-1 != index)
                                    {
                                        // StringDictionary stores keys case-insensitively, and Add
                                        // throws on a key already present. Two lines whose control
                                        // ids differ only in case therefore stop the load with an
                                        // exception.
                                        _ControlIDMap.Add(line.Substring(0, index).Trim(), line.Substring(index + 1).Trim());
                                    }
                                }
                            }
                            // Leaves the resource scan once the matching resource has been read.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Utility method that gets a resource as a string from an embedded resource stored in an Excel addin.
        /// </summary>
        /// <param name="resourceName">name of the resource as a string.</param>
        /// <returns>resource as a string.</returns>
        private string GetResourceText(string resourceName)
        {
            // Uses the same exact-name scan as PopulateControlIDMap. It reads the whole matching
            // resource as text, or returns null when no name matches.
            var asm = Assembly.GetExecutingAssembly();
            Debug.Assert(asm != null, "asm != null");
            var resourceNames = asm.GetManifestResourceNames();
            Debug.Assert(resourceName != null, "resourceName != null");
            Debug.Assert(resourceName.Length > 0, "resourceName > 0");
            for (int i = 0; i < resourceNames.Length; i++)
            {
                if (String.Compare(resourceName, resourceNames[i]) == 0)
                {
                    using (StreamReader resourceReader = new StreamReader(
                        asm.GetManifestResourceStream(resourceNames[i])))
                    {
                        if (resourceReader != null)
                        {
                            return resourceReader.ReadToEnd();
                        }
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Sets the GUI in the preferred language, reinitializes the localizationservice with the new resources
        /// and informs the user that the RENNETOR server must be restarted if it is running
        /// </summary>
        /// <param name="languagechanged"></param>
        /// <param name="invalidateRibbon"></param>
        public void SetLanguage(bool languagechanged, bool invalidateRibbon = false)
        {
            //Answer if client language has changed or not
            _Builder.LanguageChanged = languagechanged;

            // The language flag is set on the builder before the new localisation resolver is
            // created. The new resolver replaces the cached one that every text callback uses.
            _Localisation = _Builder.CreateLocalisationResolver();

            Debug.WriteLine("SetLanguage called");


            // Update the ribbon.
            if (invalidateRibbon)
            {
                // Invalidation is opt-in. Without it, the new texts appear only on the next
                // Invalidate made elsewhere.
                _Ribbon.Invalidate();
            }

            IRennetorConnectionService connectionService = null;
            IDialogService dialogService = null;
            try
            {
                // A fresh connection service and dialog service are built for this check, not the
                // fields. It passes false to IsServerRunning, unlike the click path, which passes
                // true.
                connectionService = _Builder.CreateRennetorConnectionService();
                dialogService = _Builder.CreateDialogService();
                if (connectionService.IsServerRunning(false))
                {
                    dialogService.ShowMessageBox(_Localisation.Localize("Restart_RENNETOR_server_for_changes_to_take_effect"), "RENNETOR");
                }
            }
            finally
            {
                if (connectionService != null)
                {
                    connectionService = null;
                }

                if (dialogService != null)
                {
                    // Disposal sits in finally, so the dialog service is released even if the
                    // server check or the message box throws.
                    dialogService.Dispose();
                    dialogService = null;
                }
            }
        }

        /// <summary>
        /// Enables/disables ribbon entries
        /// </summary>
        /// <param name="enable">Enable state of ribbon entries</param>
        /// <param name="protectAlwaysOnControls"></param>
        public void EnableControls(bool enable, bool protectAlwaysOnControls = true)
        {
            // hasCurrentModel is true only when the server is running, the model collection exists
            // and it has a current model. For example, a running server with no current model
            // gives false, and a stopped server never checks the models at all.
            var hasCurrentModel = false;
            var isServerRunning = _ConnectionService.IsServerRunning(false);
            if (isServerRunning)
            {
                if (_Globals.RennetorModels != null)
                {
                    if (_Globals.RennetorModels.GetCurrentModel() != null)
                    {
                        hasCurrentModel = true;
                    }
                }
            }

            // The filename resolver is asked to look up the filename. Only its ModelCellFound
            // result feeds the state update.
            var filenameResolver = _Builder.CreateFileNameCommentResolver();
            filenameResolver.GetFilenameFromComment();

            // Update states
            this._ControlState.SetEnableState(enable, hasCurrentModel, isServerRunning, filenameResolver.ModelCellFound, protectAlwaysOnControls);

            // When the current model reports no sweep, the study sweep command is turned off in
            // the enable map.
            if (hasCurrentModel && !_Globals.RennetorModels.GetCurrentModel().HasSweep())
            {
                _ControlEnableState["study_sweep"] = false;
            }

            this._ControlEnableState = this._ControlState.ControlEnableState;

            // Invalidate makes Office call GetEnableState again for every control.
            this._Ribbon.Invalidate();
        }

        public void EnableCloseAndServerApplicationControls(bool enable)
        {
            // close_rennetor, server_menu and the import and remove application commands follow
            // the flag, while model_connect takes the opposite value. For example, enable = true
            // turns connect off and the other four on.
            _ControlEnableState["close_rennetor"] = enable;
            _ControlEnableState["model_connect"] = !enable;
            _ControlEnableState["server_menu"] = enable;
            _ControlEnableState["model_import_application"] = enable;
            _ControlEnableState["model_remove_applications"] = enable;

            this._Ribbon.Invalidate();
        }

        /// <summary>
        /// Sets the file label to "<No File>"
        /// </summary>
        public void SetNoFile()
        {
            if (_Localisation == null)
                _Localisation = this._Builder.CreateLocalisationResolver();
            // Only the label text changes. The screentip and supertip keep their values, and the
            // ribbon is not invalidated here.
            _FilenameControlState.Text = String.Format("<{0}>", _Localisation.Localize("No_file"));
        }

        /// <summary>
        /// Updates the ribbon after the file open dialogue has closed
        /// </summary>
        /// <param name="filename"> full filename selected in the open dialogue</param>
        public void UpdateRibbon(String filename)
        {
            // Did the user select a file?
            if (filename != null && filename.Length != 0)
            {
                // Change the label for the filename and its super tip
                // to show the selected file
                string shortName = Path.GetFileName(filename);
                // Names longer than 16 characters keep their first 14 and gain "...", so a
                // 20-character name becomes 17 characters. A name of exactly 16 characters is
                // shown whole.
                if (shortName.Length > 16)
                {
                    // truncate the filename
                    shortName = String.Format("{0}...", shortName.Substring(0, 14));
                }
                _FilenameControlState.Text = shortName;
                _FilenameControlState.ScreenTip = _Localisation.Localize("Filename");
                // The supertip keeps the full path while the label shows only the possibly
                // shortened file name.
                _FilenameControlState.SuperTip = filename;
                // With a file chosen, controls are enabled and protectAlwaysOnControls is passed
                // as false.
                EnableControls(true, false);
            }
            else
            {
                // The user canceled, reset the text
                _FilenameControlState.Reset();
                // On cancel, the filename state is reset and controls are disabled with
                // protectAlwaysOnControls set to true.
                EnableControls(false, true);
            }
        }

        /// <summary>
        /// Builds the dynamic menu entries
        /// </summary>
        public void SetMenusAndButtons(IRennetorModelService rennetorModelService)
        {
            // Rebuild dynamic labels.
            IPlotManager PlotManager =  new PlotManager(_Builder, rennetorModelService, _Settings.ShowProgress, _Settings.GeometryDetail);

            // A plot manager built from the progress and geometry-detail settings is handed, with
            // the current localisation resolver and this ribbon, to the dynamic content builder.
            // Execute fills its menu content and visibility map.
            IRibbonBuilder Builder = new RibbonDynamicContentBuilder(rennetorModelService, PlotManager, _Localisation, this);
            Builder.Execute();

            // Update the dictionaries so the ribbon will be redrawn with the new visibility and content
            _DynamicMenuContent = Builder.DynamicMenuContent;
            // Both dictionaries are replaced rather than merged. Nothing here invalidates the
            // ribbon, so the new content shows on the next Invalidate.
            _ControlVisibleState = Builder.ControlVisibleState;
        }
    }
}
