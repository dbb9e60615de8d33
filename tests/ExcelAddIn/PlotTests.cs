using System;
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
            string shown = null;
            using (Ui.Script(form =>
            {
                var message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                shown = form.Text + ": " + (message == null ? "" : (string)message.GetValue(form));
                form.Close();
                return true;
            }))
                action();
            return shown;
        }

        /// <summary>
        /// What the ribbon shows once the model is loaded: Excel has drawn its labels, the model
        /// loader then builds the dynamic menus (and shows the first plot).
        /// </summary>
        private static void Loaded(LoadedAddIn loaded, IRennetorModelService service)
        {
            loaded.Ribbon.GetLabel(new RibbonControl("plot_geom"));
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

                Assert.Null(Shown(() =>
                {
                    Loaded(loaded, service);
                    loaded.Click("plot_geom");
                }));
                Assert.Equal("llexcel_geom", loaded.Ribbon.PlotGroupTag);
                Assert.Equal("geom1", model.result("llexcel_geom").feature("geom1").getString("geom"));

                var content = loaded.Ribbon.GetContent(new RibbonControl("dynamicmenu_geom"));
                Assert.Contains("id=\"dynamicmenu_geom_geom1\"", content);
                Assert.Contains("id=\"dynamicmenu_geom_geom2\" label=\"Part (", content);
                Assert.False(loaded.Ribbon.GetVisibilityState(new RibbonControl("plot_geom")));

                Assert.Null(Shown(() => loaded.Ribbon.DynamicMenuItemSelected(new RibbonControl("dynamicmenu_geom_geom2", "geom2"))));
                Assert.Equal("geom2", model.result("llexcel_geom").feature("geom1").getString("geom"));
                Assert.Equal(3, model.result("llexcel_geom").getSDim());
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
                model.mesh().create("mesh3", "line");

                Assert.Null(Shown(() =>
                {
                    Loaded(loaded, service);
                    loaded.Click("plot_mesh");
                }));
                Assert.Equal("mesh1", model.result().dataset("llexcel_mesh").getString("mesh"));
                var content = loaded.Ribbon.GetContent(new RibbonControl("dynamicmenu_mesh"));
                Assert.Contains("id=\"dynamicmenu_mesh_mesh2\"", content);
                Assert.Contains("tag=\"mesh3\"", content);
                Assert.False(loaded.Ribbon.GetVisibilityState(new RibbonControl("plot_mesh")));

                Assert.Null(Shown(() => loaded.Ribbon.DynamicMenuItemSelected(new RibbonControl("dynamicmenu_mesh_mesh2", "mesh2"))));
                Assert.Equal("mesh2", model.result().dataset("llexcel_mesh").getString("mesh"));
                Assert.Equal(2, model.result("llexcel_mesh").getSDim());
                Assert.Equal("gray", model.result("llexcel_mesh").feature("mesh1").getString("elemcolor"));

                var refused = Shown(() => loaded.Ribbon.DynamicMenuItemSelected(new RibbonControl("dynamicmenu_mesh_mesh3", "mesh3")));
                Assert.Contains("Mesh display of", refused);
                Assert.Equal("mesh2", model.result().dataset("llexcel_mesh").getString("mesh"));
            }
        }
    }
}
