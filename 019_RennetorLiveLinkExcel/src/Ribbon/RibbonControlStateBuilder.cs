namespace Rennetor.LiveLink.Excel.Ribbon
{
	using System;
	using System.Collections.Generic;

	using Rennetor.LiveLink.Excel.Core;

	/// <summary>
  /// Contains the logic for determining the enabled and visible state of Ribbon controls.
  /// </summary>
  public sealed class RibbonControlStateBuilder : IRibbonControlStateBuilder
  {
    #region Fields

    /// <summary>
    /// Stores a dictionary of control names to bool representing enable state.
    /// </summary>
    private readonly IDictionary<string, bool>
      _ControlEnableState = new Dictionary<string, bool>();

    /// <summary>
    /// Stores a dictionary of control names to bool representing visible state.
    /// </summary>
    private readonly IDictionary<string, bool>
      _ControlVisibleState = new Dictionary<string, bool>();

    /// <summary>
    /// Store a reference to the Ribbon class.
    /// </summary>
    private readonly Ribbon _Ribbon;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonControlStateBuilder"/> class.
    /// </summary>
    /// <param name="ribbon">
    /// Used to setup the Ribbon controls.
    /// </param>
    public RibbonControlStateBuilder(Ribbon ribbon)
    {
      if (ribbon == null)
      {
        throw new ArgumentNullException("ribbon");
      }

      _Ribbon = ribbon;
      // The enable dictionary is filled before the visible one; both only use Add, so this
      // constructor must run once per instance or duplicate keys would throw.
      PopulateEnableStateDictionary();
      PopulateVisibleStateDictionary();
    }

    #endregion
    #region Public Properties

    public IDictionary<string, bool> ControlEnableState
    {
      get
      {
        return _ControlEnableState;
      }
    }

    public IDictionary<string, bool> ControlVisibleState
    {
      get
      {
        return _ControlVisibleState;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Populates a dictionary of initial visible states for Ribbon controls.
    /// </summary>
    private void PopulateVisibleStateDictionary()
    {
      // Initial visibility pairs each dynamic menu with its plain plot button: the menu starts
      // hidden and the button shown, matching the single-item case in the dynamic content builder.
      _ControlVisibleState.Add("dynamicmenu_mesh", false);
      _ControlVisibleState.Add("plot_mesh", true);
      _ControlVisibleState.Add("dynamicmenu_geom", false);
      _ControlVisibleState.Add("plot_geom", true);
    }



    /// <summary>
    /// Populates a dictionary of initial enabled states for Ribbon controls.
    /// </summary>
    private void PopulateEnableStateDictionary()
    {
      // Every key that SetEnableState writes must be added here first; the indexer would otherwise
      // add it silently, but keys missing here would have no defined state before the first call.
      _ControlEnableState.Add("model_status", true);
      _ControlEnableState.Add("splitbutton_server", true);
      _ControlEnableState.Add("model_connect", true);
      _ControlEnableState.Add("server_menu", true);
      _ControlEnableState.Add("model_server", true);
      _ControlEnableState.Add("model_import_application", false);
      _ControlEnableState.Add("model_remove_applications", false);
      _ControlEnableState.Add("model_run_application", true);
      _ControlEnableState.Add("model_rennetor_server", true);
      _ControlEnableState.Add("splitbutton_applications", true);
      _ControlEnableState.Add("applications", true);
      _ControlEnableState.Add("applications_menu", true);
      _ControlEnableState.Add("model_open", true);
      _ControlEnableState.Add("model_reopen", false);
      _ControlEnableState.Add("model_save", false);
      _ControlEnableState.Add("model_saveas", false);
      _ControlEnableState.Add("insert_graphics", false);
      _ControlEnableState.Add("break_link", true);
      _ControlEnableState.Add("open_preferences", true);
      _ControlEnableState.Add("splitbutton_parameters", false);
      _ControlEnableState.Add("parameters_all", true);
      _ControlEnableState.Add("parameters_menu", true);
      _ControlEnableState.Add("parameters_extern", false);
      _ControlEnableState.Add("splitbutton_variables", false);
      _ControlEnableState.Add("variables_all", true);
      _ControlEnableState.Add("variables_menu", true);
      _ControlEnableState.Add("variables_extern", true);
      _ControlEnableState.Add("variables_select", true);
      _ControlEnableState.Add("function", false);
      _ControlEnableState.Add("splitbutton_update_definitions", false);
      _ControlEnableState.Add("update_definitions", false);
      _ControlEnableState.Add("update_definitions_menu", false);
      _ControlEnableState.Add("update_definitions_all", false);
      _ControlEnableState.Add("update_definitions_selected", false);
      // The plot buttons start disabled while their dynamic menus start enabled; SetEnableState
      // later sets both from whether a model is loaded.
      _ControlEnableState.Add("plot_geom", false);
      _ControlEnableState.Add("dynamicmenu_geom", true);
      _ControlEnableState.Add("plot_mesh", false);
      _ControlEnableState.Add("dynamicmenu_mesh", true);
      _ControlEnableState.Add("study_compute", false);
      _ControlEnableState.Add("study_sweep", false);
      _ControlEnableState.Add("dynamicmenu_study", false);
      _ControlEnableState.Add("dynamicmenu_plotgroups", false);
      _ControlEnableState.Add("plotgroups_plotsettings", false);
      _ControlEnableState.Add("results_parameters_all", false);
      _ControlEnableState.Add("results_derived", false);
      _ControlEnableState.Add("results_pointdata", false);
      _ControlEnableState.Add("results_particle", false);
      _ControlEnableState.Add("results_interp", false);
      _ControlEnableState.Add("results_tables", false);
      _ControlEnableState.Add("results_update", false);
      _ControlEnableState.Add("results_clear_and_evaluate_all", false);
      _ControlEnableState.Add("material_settings", true);
      _ControlEnableState.Add("material_new", true);
      _ControlEnableState.Add("material_append", true);
      _ControlEnableState.Add("material_batch", true);
      _ControlEnableState.Add("documentation", true);
      _ControlEnableState.Add("help", true);
      _ControlEnableState.Add("close_rennetor", false);
    }

    /// <summary>
    /// Configures the Ribbon controls with the given visible and enable states.
    /// </summary>
    /// <param name="enable">
    /// The toggle between enabled or disabled.
    /// </param>
    /// <param name="modelIsLoaded">
    /// True if a RENNETOR model is loaded onto the worksheet, otherwise false.
    /// </param>
    /// <param name="isConnected">
    /// True if the Excel Add-in is connected to a RENNETOR server, otherwise false.
    /// </param>
    /// <param name="isModelCellFound">
    /// True if a cell containing a previous model path is found, otherwise false.
    /// </param>
    /// <param name="protectAlwaysOnControls">
    /// Determines whether certain controls are always enabled regardless of loaded model.
    /// </param>
    public void SetEnableState(
      bool enable,
      bool modelIsLoaded,
      bool isConnected,
      bool isModelCellFound,
      bool protectAlwaysOnControls = true)
    {
      // With no model loaded the Ribbon is told there is no file before the per-control states are
      // set.
      if (!modelIsLoaded)
      {
        _Ribbon.SetNoFile();
      }

      // Only when protection is off do the always-on controls follow the enable flag; with the
      // default true they keep whatever state they already had, so a false call can disable them
      // and a later protected call will not re-enable them.
      if (!protectAlwaysOnControls)
      {
        _ControlEnableState["splitbutton_server"] = enable;
        _ControlEnableState["model_status"] = enable;
        _ControlEnableState["model_open"] = enable;
        _ControlEnableState["break_link"] = enable;
        _ControlEnableState["open_preferences"] = enable;
        _ControlEnableState["material_settings"] = enable;
        _ControlEnableState["material_new"] = enable;
        _ControlEnableState["material_append"] = enable;
        _ControlEnableState["material_batch"] = enable;
        _ControlEnableState["model_run_application"] = enable;
        _ControlEnableState["model_rennetor_server"] = enable;
      }

      // Everything below ignores the enable flag and depends only on the model and connection
      // state, so passing enable=false does not disable model-dependent controls.
      _ControlEnableState["model_save"] = modelIsLoaded;
      _ControlEnableState["model_saveas"] = modelIsLoaded;
      _ControlEnableState["insert_graphics"] = modelIsLoaded;
      _ControlEnableState["splitbutton_parameters"] = modelIsLoaded;
      _ControlEnableState["parameters_extern"] = modelIsLoaded;
      _ControlEnableState["splitbutton_variables"] = modelIsLoaded;
      _ControlEnableState["function"] = modelIsLoaded;
      _ControlEnableState["splitbutton_update_definitions"] = modelIsLoaded;
      _ControlEnableState["update_definitions"] = modelIsLoaded;
      _ControlEnableState["update_definitions_menu"] = modelIsLoaded;
      _ControlEnableState["update_definitions_all"] = modelIsLoaded;
      _ControlEnableState["update_definitions_selected"] = modelIsLoaded;
      _ControlEnableState["plot_geom"] = modelIsLoaded;
      _ControlEnableState["dynamicmenu_geom"] = modelIsLoaded;
      _ControlEnableState["plot_mesh"] = modelIsLoaded;
      _ControlEnableState["dynamicmenu_mesh"] = modelIsLoaded;
      _ControlEnableState["study_compute"] = modelIsLoaded;
      _ControlEnableState["dynamicmenu_study"] = modelIsLoaded;
      _ControlEnableState["study_sweep"] = modelIsLoaded;
      _ControlEnableState["dynamicmenu_plotgroups"] = modelIsLoaded;
      _ControlEnableState["plotgroups_plotsettings"] = modelIsLoaded;
      _ControlEnableState["results_parameters_all"] = modelIsLoaded;
      _ControlEnableState["results_pointdata"] = modelIsLoaded;
      _ControlEnableState["results_interp"] = modelIsLoaded;
      _ControlEnableState["results_derived"] = modelIsLoaded;
      _ControlEnableState["results_particle"] = modelIsLoaded;
      _ControlEnableState["results_tables"] = modelIsLoaded;
      _ControlEnableState["results_update"] = modelIsLoaded;
      _ControlEnableState["results_clear_and_evaluate_all"] = modelIsLoaded;
      // Connect is offered only while disconnected; import, remove and close need a live
      // connection.
      _ControlEnableState["model_connect"] = !isConnected;
      _ControlEnableState["model_import_application"] = isConnected;
      _ControlEnableState["model_remove_applications"] = isConnected;
      _ControlEnableState["close_rennetor"] = isConnected;
      // Reopen is enabled when a model is loaded, or otherwise when a cell with a previous model
      // path was found.
      _ControlEnableState["model_reopen"] = (modelIsLoaded)
        ? true
        : isModelCellFound;
    }
    #endregion
  }
}
