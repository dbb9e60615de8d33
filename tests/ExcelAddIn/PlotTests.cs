/*
 * Tests the ribbon's plotting on a linked model: the dynamic menus for geometries, plot groups and
 * meshes, inserting the current plot as a picture, and the choices of the plot settings. Shown
 * runs an action while catching any dialog, and returns its "title: text" or null. Loaded repeats
 * what happens when a model is loaded, so the menus are filled before items are clicked.
 * PlotSettingsChoice subclasses the selector base so that its selection logic can run without the
 * window. The graphics test changes a persisted setting and restores it in finally.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Tests.ApplicationsLaunching;
using Tests.ModelApi;
using VelteLix;
using Xunit;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The ribbon's plots on a linked model: what the dynamic menus list and what a click has the
    /// server plot, export and the sheet show.
    /// </summary>
    public class PlotTests
    {
        /// <summary>
        /// Runs the ribbon's action, noting the message boxes it shows (closed as a user would).
        /// </summary>
        private static string Shown(Action action)
        {
            // If several dialogs appear, only the last one's text is kept.
            string shown = null;
            using (Ui.Script(form =>
            {
                var message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                // Any form gives a non-null result, even one without a msgbox_text field, so null
                // proves that no dialog was shown.
                shown = form.Text + ": " + (message == null ? "" : (string)message.GetValue(form));
                form.Close();
                return true;
            }))
                action();
            return shown;
        }

        /// <summary>
        /// What the ribbon shows once the model is loaded: the user has clicked the ribbon before
        /// (here the backstage's model status), the model loader then builds the dynamic menus
        /// (and shows the first plot).
        /// </summary>
        private static void Loaded(LoadedAddIn loaded, IRennetorModelService service)
        {
            loaded.Click("model_status");
            loaded.Ribbon.SetMenusAndButtons(service);
        }

        [Fact]
        public void TheGeometryMenuListsEachGeometryAndAnItemPlotsTheOneItNames()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var service = loaded.Link();
                Model model = service.Model;
                model.geom().create("geom1", 2);
                model.geom().create("geom2", 3);
                model.geom("geom2").name("Part");
                // The ampersand checks escaping: the menu label shows it as &amp;.
                model.geom("geom1").name("Base & lid");

                Assert.Null(Shown(() =>
                {
                    Loaded(loaded, service);
                    loaded.Click("plot_geom");
                }));
                // The plot_geom button plots the first geometry, geom1, into the plot group
                // llexcel_geom.
                Assert.Equal("llexcel_geom", loaded.Ribbon.PlotGroupTag);
                Assert.Equal("geom1", model.result("llexcel_geom").feature("geom1").getString("geom"));

                var content = loaded.Ribbon.GetContent(new RibbonControl("dynamicmenu_geom"));
                Assert.Contains("id=\"dynamicmenu_geom_geom1\" label=\"Base &amp; lid (root.geom1)\"", content);
                Assert.Contains("id=\"dynamicmenu_geom_geom2\" label=\"Part (root.geom2)\"", content);
                // Once the menu lists the geometries, the plain plot_geom button is hidden.
                Assert.False(loaded.Ribbon.GetVisibilityState(new RibbonControl("plot_geom")));

                // The second argument is the item's tag; selecting geom2 re-points the same geom1
                // feature to geom2, and the group's dimension follows to 3.
                Assert.Null(Shown(() => loaded.Ribbon.DynamicMenuItemSelected(new RibbonControl("dynamicmenu_geom_geom2", "geom2"))));
                Assert.Equal("geom2", model.result("llexcel_geom").feature("geom1").getString("geom"));
                Assert.Equal(3, model.result("llexcel_geom").getSDim());
            }
        }

        [Fact]
        public void ThePlotGroupMenuListsTheModelsPlotsAndAnItemShowsItsPlotUnderItsTitle()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var service = loaded.Link();
                Model model = service.Model;
                model.geom().create("geom1", 3);
                model.result().create("pg1", 3);
                model.result().create("pg2", 2);
                model.result("pg2").name("Stress");
                model.result("pg2").set("title", "Surface: von Mises stress");

                Assert.Null(Shown(() => Loaded(loaded, service)));
                var content = loaded.Ribbon.GetContent(new RibbonControl("dynamicmenu_plotgroups"));
                Assert.Contains("id=\"dynamicmenu_plotgroups_pg1\"", content);
                // The label is the plot group's name followed by its tag in parentheses.
                Assert.Contains("id=\"dynamicmenu_plotgroups_pg2\" label=\"Stress (pg2)\"", content);

                Assert.Null(Shown(() => loaded.Ribbon.DynamicMenuItemSelected(new RibbonControl("dynamicmenu_plotgroups_pg2", "pg2"))));
                Assert.Equal("pg2", loaded.Ribbon.PlotGroupTag);
                // Showing pg2 copies its title into the window title.
                Assert.Equal("Surface: von Mises stress", model.result("pg2").getString("windowtitle"));
            }
        }

        [Fact]
        public void InsertGraphicsPlacesTheCurrentPlotAtTheActiveCellExportedScaledOrAsASnapshot()
        {
            // The setting is persisted, so its value is saved here and restored in finally.
            var settings = new Rennetor.LiveLink.Excel.Ribbon.ExcelAddinSettings();
            bool exported = settings.InsertGraphics;
            try
            {
                using (var connection = new ApiConnection())
                using (var loaded = new LoadedAddIn())
                {
                    var service = loaded.Link();
                    service.Model.geom().create("geom1", 2);
                    var shapes = loaded.Excel.Sheet.Shapes;

                    // Before the menus are built there is no plot, so the command shows a message
                    // and adds no shape.
                    Assert.Contains("No graphics available", Shown(() => loaded.Click("insert_graphics")));
                    Assert.Equal(0, shapes.Count);

                    Loaded(loaded, service);
                    loaded.Excel.Cell("C3").Select();
                    // With InsertGraphics true, the picture is exported: it is placed at C3's
                    // corner, scaled to 300 times Scaling wide, and the image file has 320 by 240
                    // pixels.
                    settings.InsertGraphics = true;
                    Assert.Null(Shown(() => loaded.Click("insert_graphics")));
                    var picture = shapes.Item(1);
                    Assert.Equal(loaded.Excel.Cell("C3").Left, (double)picture.Left);
                    Assert.Equal(loaded.Excel.Cell("C3").Top, (double)picture.Top);
                    // The width is compared to three decimal places.
                    Assert.Equal(300 * settings.Scaling, picture.Width, 3);
                    Assert.NotEmpty(picture.AlternativeText);
                    using (var image = System.Drawing.Image.FromFile(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "image.png")))
                        Assert.Equal(new System.Drawing.Size(320, 240), image.Size);

                    // With InsertGraphics false, the second shape is inserted at 320 by 240,
                    // unscaled.
                    settings.InsertGraphics = false;
                    Assert.Null(Shown(() => loaded.Click("insert_graphics")));
                    Assert.Equal(2, shapes.Count);
                    Assert.Equal(320, shapes.Item(2).Width);
                    Assert.Equal(240, shapes.Item(2).Height);
                }
            }
            finally
            {
                settings.InsertGraphics = exported;
            }
        }

        /// <summary>
        /// The plot settings window's part without the window (Mono has no WPF): what
        /// PlotGroupSelector offers from the plot group and what it keeps of the user's choice.
        /// </summary>
        private sealed class PlotSettingsChoice : Rennetor.LiveLink.Excel.Ribbon.ResultsDataSelectorBase
        {
            /// <summary>
            /// The constructor reads the plot group's stored solution numbers: outersolnum {3}
            /// gives ParametersSelected 2 and solnum {7} gives TypeDataSelected 6, both zero-based.
            /// </summary>
            public PlotSettingsChoice(Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder builder, IRennetorModelService service, string plotGroupTag, int parameters)
                : base(builder, service)
            {
                var plotGroup = service.Model.result(plotGroupTag);
                ParametersSelected = GetSelectedParameter(plotGroup, parameters);
                TypeDataSelected = GetSelectedType(plotGroup, "Time");
                Stationary = GetSelectedType(plotGroup, "Stationary");
                ExcelAddIn1.ViewModels.DataSelectionViewModel inner = null;
                // The first `parameters` labels are offered; with three labels and outersolnum 3,
                // the single offered selection has SelectedIndices {2}.
                Offered = CreateSolNumDataSelections(ref Outer, new[] { "p=1", "p=2", "p=3" }.Take(parameters).ToArray(), ref inner);
            }

            public readonly int Stationary;
            public readonly ExcelAddIn1.ViewModels.DataSelectionViewModel Outer;
            public readonly System.Collections.Generic.List<ExcelAddIn1.ViewModels.DataSelectionViewModel> Offered;

            /// <summary>
            /// Only the item at the given index stays selected; SetOuterSolSelections then stores
            /// it one-based, so Choose(0) gives OuterSolNumIndices {1} and OuterInput
            /// "manualindices".
            /// </summary>
            public void Choose(int parameter)
            {
                foreach (var item in Outer.Items)
                    item.IsSelected = Outer.Items.IndexOf(item) == parameter;
                SetOuterSolSelections(Outer);
            }
        }

        [Fact]
        public void PlotSettingsOfferThePlotsParameterAndKeepTheChoiceAsOneBasedIndices()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var service = loaded.Link();
                service.Model.result().create("pg1", 2);
                service.Model.result("pg1").set("outersolnum", new[] { 3 });
                service.Model.result("pg1").set("solnum", new[] { 7 });

                var choice = new PlotSettingsChoice(loaded.Ribbon.Builder, service, "pg1", 3);
                Assert.Equal(2, choice.ParametersSelected);
                Assert.Equal(6, choice.TypeDataSelected);
                Assert.Equal(0, choice.Stationary);
                Assert.Equal(new[] { 2 }, Assert.Single(choice.Offered).SelectedIndices);
                choice.Choose(0);
                Assert.Equal(new[] { 1 }, choice.OuterSolNumIndices);
                Assert.Equal("manualindices", choice.OuterInput);
                Assert.Equal(0, choice.ParametersSelected);

                // With only two parameters, the stored outer number 3 is out of range and the
                // selection falls back to 0.
                Assert.Equal(0, new PlotSettingsChoice(loaded.Ribbon.Builder, service, "pg1", 2).ParametersSelected);
            }
        }

        [Fact]
        public void TheMeshMenuListsEachMeshAndAnItemPlotsItsMeshButNotOfA1DGeometry()
        {
            using (var connection = new ApiConnection())
            using (var loaded = new LoadedAddIn())
            {
                var service = loaded.Link();
                Model model = service.Model;
                model.geom().create("geom1", 2);
                model.geom().create("line", 1);
                model.mesh().create("mesh1", "geom1");
                model.mesh().create("mesh2", "geom1");
                // mesh3 belongs to the 1D geometry, which the mesh plot refuses.
                model.mesh().create("mesh3", "line");

                Assert.Null(Shown(() =>
                {
                    Loaded(loaded, service);
                    loaded.Click("plot_mesh");
                }));
                // The plot_mesh button shows the first mesh, mesh1, through the dataset
                // llexcel_mesh.
                Assert.Equal("mesh1", model.result().dataset("llexcel_mesh").getString("mesh"));
                var content = loaded.Ribbon.GetContent(new RibbonControl("dynamicmenu_mesh"));
                Assert.Contains("id=\"dynamicmenu_mesh_mesh2\"", content);
                // mesh3 is still listed even though it cannot be plotted.
                Assert.Contains("tag=\"mesh3\"", content);
                Assert.False(loaded.Ribbon.GetVisibilityState(new RibbonControl("plot_mesh")));

                Assert.Null(Shown(() => loaded.Ribbon.DynamicMenuItemSelected(new RibbonControl("dynamicmenu_mesh_mesh2", "mesh2"))));
                Assert.Equal("mesh2", model.result().dataset("llexcel_mesh").getString("mesh"));
                Assert.Equal(2, model.result("llexcel_mesh").getSDim());
                // Switching to mesh2 changes only the dataset; the plot's feature keeps the tag
                // mesh1 and the gray element color.
                Assert.Equal("gray", model.result("llexcel_mesh").feature("mesh1").getString("elemcolor"));

                // Selecting mesh3 shows a message and leaves the dataset on mesh2.
                var refused = Shown(() => loaded.Ribbon.DynamicMenuItemSelected(new RibbonControl("dynamicmenu_mesh_mesh3", "mesh3")));
                Assert.Contains("Mesh display of", refused);
                Assert.Equal("mesh2", model.result().dataset("llexcel_mesh").getString("mesh"));
            }
        }
    }
}
