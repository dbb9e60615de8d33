/*
 * Rebuilds the ribbon's data-driven parts from the loaded model each time Execute runs. After
 * resetting the plots, it counts and lists the model's meshes and geometries to decide whether
 * each is shown as a single plot button or as a dynamic menu. It also writes the menu XML for
 * meshes, geometries, studies and plot groups. The results are kept in two instance-owned maps,
 * the visibility map and the menu content, which callers read through the properties once Execute
 * has run.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Security;
  using System.Text;

  using Rennetor.LiveLink.Excel.Core;
  using Rennetor.LiveLink.Excel.Core.Interfaces;
  using Rennetor.LiveLink.Excel.Core.Util;

  /// <summary>
  /// Facilitates the dynamic content for the Ribbon controls.
  /// </summary>
  public class RibbonDynamicContentBuilder : IRibbonBuilder, ICommand
  {
    #region Fields

    /// <summary>
    /// Stores the localisation resolver implementation.
    /// </summary>
    private readonly ILocalisationResolver _Localisation;

    /// <summary>
    /// Stores a dictionary of control names and a bool representing visible state.
    /// </summary>
    private readonly IDictionary<string, bool>
      _ControlVisibleState = new Dictionary<string, bool>();

    /// <summary>
    /// Stores a reference to the IPlotmanager interface.
    /// </summary>
    private IPlotManager _PlotManager;

    /// <summary>
    /// Stores the dynamic content structure for the Ribbon controls.
    /// </summary>
    private readonly DynamicMenuContent _DynamicMenuContent = new DynamicMenuContent();

    /// <summary>
    /// Stores a reference to the IRennetorModelService interface.
    /// </summary>
    private readonly IRennetorModelService _RennetorModelService;

    /// <summary>
    /// Store a referece to the Ribbon.
    /// </summary>
    private readonly ILiveLinkRibbon _Ribbon;

    /// <summary>
    /// Supplies the mesh tag that is filtered out of the lists and the schema text that opens each
    /// menu's XML.
    /// </summary>
    private readonly IConstants _Constants = new Constants();

    #endregion

    #region Constructors and Destructors

    public RibbonDynamicContentBuilder(
      IRennetorModelService rennetorModelService,
      IPlotManager plotmanager,
      ILocalisationResolver localisationResolver,
      ILiveLinkRibbon ribbon)
    {
      if (rennetorModelService == null)
      {
        throw new ArgumentNullException("rennetorModelService");
      }

      if (plotmanager == null)
      {
        throw new ArgumentNullException("plotmanager");
      }

      if (localisationResolver == null)
      {
        throw new ArgumentNullException("localisationResolver");
      }

      if (ribbon == null)
      {
        throw new ArgumentNullException("ribbon");
      }

      _PlotManager = plotmanager;
      _Localisation = localisationResolver;
      _RennetorModelService = rennetorModelService;
      _Ribbon = ribbon;
    }
    #endregion
    #region Public Properties

    /// <summary>
    /// Empty until Execute runs; Execute adds or overwrites the mesh and geometry entries through
    /// the indexer.
    /// </summary>
    public IDictionary<string, bool> ControlVisibleState
    {
      get
      {
        return _ControlVisibleState;
      }
    }

    public DynamicMenuContent DynamicMenuContent
    {
      get
      {
        return _DynamicMenuContent;
      }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Executes the dynamic content building for the Ribbon.
    /// </summary>
    public void Execute()
    {
      _PlotManager.RemoveExcelPlots();
      _PlotManager.ShowFirstPlot();
      // The tag is read only after ShowFirstPlot has run, so the ribbon receives whatever value
      // that call left.
      _Ribbon.PlotGroupTag = this._PlotManager.PlotGroupTag;
      string[] childTags;

      var count = this._RennetorModelService.Model.mesh().size();
      childTags = this._RennetorModelService.Model.mesh().tags(); 

      // Any tag occurring within the mesh tag constant is not counted. For example, with a size of
      // 2 where one tag matches, the count falls to 1 and the single plot button is used.
      if (childTags.Any(this._Constants.MeshTag.Contains))
      {
        count--;
      }
     

      // Zero or one remaining mesh needs no choice, so the plain button is shown instead of the
      // menu.
      if (count <= 1)
      {
        _ControlVisibleState["dynamicmenu_mesh"] = false;
        _ControlVisibleState["plot_mesh"] = true;
      }
      else
      {
        _ControlVisibleState["dynamicmenu_mesh"] = true;
        _ControlVisibleState["plot_mesh"] = false;
        childTags = this._RennetorModelService.Model.mesh().tags();
        // Cleared first so that, when there are no tags, no menu from an earlier run is left
        // behind.
        _DynamicMenuContent["dynamicmenu_mesh"] = "";
        if (childTags.Length > 0)
        {
          var meshSchema = new StringBuilder(_Constants.ExcelCustomUIXMLSchema);
          foreach (var tag in childTags)
          {
            // Only an exact match with the mesh tag is skipped here, whereas the count above uses
            // a containment test.
            if (tag != _Constants.MeshTag)
            {
              var name = this._RennetorModelService.Model.mesh(tag).name();
              var scope = this._RennetorModelService.Model.mesh(tag).scope();
              // An unnamed item is labelled by its tag alone; a named one reads e.g. "Mesh 1
              // (comp1.mesh1)". The label is escaped for the XML; tags are inserted as they are.
              var labelText = name.Length == 0 ? tag : string.Format("{0} ({1}.{2})", name, scope, tag);

              // The tag goes into both the button id, which keeps ids distinct per tag, and the
              // tag attribute, which the shared DynamicMenuItemSelected handler receives.
              meshSchema.Append(
                string.Format(
                  @"<button id=""dynamicmenu_mesh_{0}"" label=""{1}"" onAction=""DynamicMenuItemSelected"" tag=""{0}"" />",
                  tag,
                  SecurityElement.Escape(labelText)));
            }
          }

          meshSchema.Append("</menu>");
          _DynamicMenuContent["dynamicmenu_mesh"] = meshSchema.ToString();
        }
      }

      // Geom Dynamic Menu content
      var geomCount = _RennetorModelService.Model.geom().size();
      // Geometries are counted from size() alone, with no mesh-tag adjustment. For example, 1
      // gives the plain plot_geom button, while 3 hides it and shows the menu.
      if (geomCount <= 1)
      {
        this._ControlVisibleState["dynamicmenu_geom"] = false;
        this._ControlVisibleState["plot_geom"] = true;
      }
      else
      {
        this._ControlVisibleState["dynamicmenu_geom"] = true;
        this._ControlVisibleState["plot_geom"] = false;
        childTags = this._RennetorModelService.Model.geom().tags();
        // Reset as for meshes, so that an empty tag list leaves empty content.
        _DynamicMenuContent["dynamicmenu_geom"] = "";
        if (childTags.Length > 0)
        {
          var geomSchema = new StringBuilder(_Constants.ExcelCustomUIXMLSchema);
          foreach (var tag in childTags)
          {
            var name = this._RennetorModelService.Model.geom(tag).name();
            var scope = this._RennetorModelService.Model.geom(tag).scope();
            var labelText = name.Length == 0 ? tag : string.Format("{0} ({1}.{2})", name, scope, tag);

            geomSchema.Append(
              string.Format(
                @"<button id=""dynamicmenu_geom_{0}"" label=""{1}"" onAction=""DynamicMenuItemSelected"" tag=""{0}"" />",
                tag,
                SecurityElement.Escape(labelText)));
          }

          // Closes the menu after every tag's button has been appended.
          geomSchema.Append("</menu>");
          _DynamicMenuContent["dynamicmenu_geom"] = geomSchema.ToString();
        }
      }

      // Study Dynamic menu content
      childTags = this._RennetorModelService.Model.study().tags();
      // Study content is rebuilt on every run but has no visibility entry here; it stays empty
      // when the model has no studies.
      _DynamicMenuContent["dynamicmenu_study"] = "";
      if (childTags.Length > 0)
      {
        var studySchema = new StringBuilder(_Constants.ExcelCustomUIXMLSchema);
        var computeTextPrefix = _Localisation.Localize(@"Compute");
        foreach (var tag in childTags)
        {
          var name = _RennetorModelService.Model.study(tag).name();
          // Only named studies get the localized prefix. For example, name "Study 1" with tag
          // "std1" gives "<prefix> Study 1 (std1)", while an unnamed study shows just "std1".
          var labelText = name.Length == 0 ? tag : string.Format("{0} {1} ({2})", computeTextPrefix, name, tag);

          studySchema.Append(
            string.Format(
              @"<button id=""dynamicmenu_study_{0}"" label=""{1}"" onAction=""DynamicMenuItemSelected"" tag=""{0}"" />",
              tag,
              SecurityElement.Escape(labelText)));
        }

        studySchema.Append("</menu>");
        _DynamicMenuContent["dynamicmenu_study"] = studySchema.ToString();
      }

      // PlotGroups Dynamic menu content
      childTags = _RennetorModelService.Model.result().tags();
      _DynamicMenuContent["dynamicmenu_plotgroups"] = "";
      // The menu is built only when at least one tag other than the mesh tag exists. For example,
      // the tags {mesh tag} give nothing, while {mesh tag, pg1} give one button for pg1.
      if ((childTags.Contains(_Constants.MeshTag) && childTags.Length > 1)
       || (!childTags.Contains(_Constants.MeshTag) && childTags.Length > 0))
      {
        var plotGroupsSchema = new StringBuilder(_Constants.ExcelCustomUIXMLSchema);
        foreach (var tag in childTags)
        {
          if (tag.Equals(_Constants.MeshTag))
          {
            continue;
          }

          var name = this._RennetorModelService.Model.result(tag).name();
          // Unlike meshes and geometries, plot group labels carry no scope: "Name (tag)".
          var labelText = name.Length == 0 ? tag : string.Format("{0} ({1})", name, tag);

          plotGroupsSchema.Append(
            string.Format(
              @"<button id=""dynamicmenu_plotgroups_{0}"" label=""{1}"" onAction=""DynamicMenuItemSelected"" tag=""{0}"" />",
              tag,
              SecurityElement.Escape(labelText)));
        }

        plotGroupsSchema.Append("</menu>");
        // Stored only when the condition above held; otherwise the empty string set earlier
        // remains.
        _DynamicMenuContent["dynamicmenu_plotgroups"] = plotGroupsSchema.ToString();
      }
    }

    #endregion
  }
}
