/*
 * Drives PlotEvents.HandlePlotEvents with renderer events and compares the commands it issues,
 * which ManagedCommandsWrapper records as strings in call order. Handle sets the event type and
 * target tag before dispatch. Style and GroupStyle wrap setting data in plot-style events for plot
 * 2 under the default tag. The tests fix which events become commands, how their arguments are
 * formatted, and which events are dropped or rejected.
 */
using System;
using garlalia.ManagedRenderEvents;
using mgdeventapi;
using Rennetor.ComAddIn.AddIn.DesktopHostHandling.ManagedRenderEvents;
using Xunit;

namespace Tests.garlalia
{
    public class PlotEventsTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with an empty call
        /// list.
        /// </summary>
        private readonly ManagedCommandsWrapper wrapper = new ManagedCommandsWrapper();

        /// <summary>
        /// The same tag goes on the event and to the handler, and it defaults to main_post_3d.
        /// </summary>
        private void Handle(MgdRendererEvent e, MgdRendererEventType type, string tag = "main_post_3d")
        {
            e.RendererEventType = type;
            e.EventTargetTag = tag;
            PlotEvents.HandlePlotEvents(wrapper, e, tag);
        }

        private void Style(MgdPlotStyleData data)
        {
            Handle(new MgdEventPlotStyle { PlotID = 2, StyleData = data }, MgdRendererEventType.SetPlotStyle);
        }

        private void GroupStyle(MgdPlotGroupStyleData data)
        {
            Handle(new MgdEventPlotGroupStyle { StyleData = data }, MgdRendererEventType.SetPlotGroupStyle);
        }

        [Fact]
        public void PlotEventsBecomeDrawingCommands()
        {
            Handle(new MgdEventCreatePlot { PlotID = 3, PlotType = MgdPlotType.MGD_PlotSurface3D }, MgdRendererEventType.MGD_EVT_CREATE_PLOT);
            // Arrays print in brackets separated by spaces, and floats print in short form, so 0f
            // shows as 0 and 0.5f as 0.5.
            Handle(new MgdEventFillPlot
            {
                ObjectType = MgdPlotObjectType.MGD_Surface3D, PlotID = 3, Groups = 1, DataTypes = new[] { MgdPlotDataType.MGD_Color },
                Data = new[] { 0.5f }, DataBounds = new[] { 0f, 1f }, DatasetBounds = new[] { 0, 3 }, DatasetElementIndices = new[] { 0, 1, 2 },
                DatasetVerticesGroup = new[] { 0f, 0f, 1f }, DatasetNormalIndexMap = new[] { 0 }, DatasetNormalsGroup = new[] { 1f }
            }, MgdRendererEventType.MGD_EVT_FILL_PLOT);
            Handle(new MgdEventFillPlotInteractive { ObjectType = MgdPlotObjectType.MGD_Interactive, PlotID = 4, Groups = 2,
                DatasetElementIndices = new[] { 1 }, DatasetVerticesGroup = new[] { 2f } }, MgdRendererEventType.MGD_EVT_FILL_PLOT_INTERACTIVE);
            // Of the two scene actions, one under win1_post_3d and one under the default tag, only
            // one command results: ClearScene naming main_post_3d.
            Handle(new MgdEventSceneAction { SceneAction = MgdSceneActionType.MGD_SCENE_ACTION_CLEAR_SCENE }, MgdRendererEventType.MGD_EVT_SCENE_ACTION, "win1_post_3d");
            Handle(new MgdEventSceneAction { SceneAction = MgdSceneActionType.Collect }, MgdRendererEventType.MGD_EVT_SCENE_ACTION);
            Handle(new MgdEventRemovePlot { PlotID = 3 }, MgdRendererEventType.MGD_EVT_REMOVE_PLOT);
            // Removing plot 5 under main_geom_3d adds nothing, so the list ends with
            // RemovePlot(3).
            Handle(new MgdEventRemovePlot { PlotID = 5 }, MgdRendererEventType.MGD_EVT_REMOVE_PLOT, "main_geom_3d");

            Assert.Equal(new[]
            {
                "CreatePlot(3, MGD_PlotSurface3D)",
                "FillPlot(MGD_Surface3D, 3, 1, [MGD_Color], [0.5], [0 1], [0 3], [0 1 2], [0 0 1], [0], [1])",
                "FillPlotInteractive(MGD_Interactive, 4, 2, [1], [2])",
                "ClearScene(main_post_3d)",
                "RemovePlot(3)"
            }, wrapper.Calls);
        }

        [Fact]
        public void StyleAndGroupStyleSettingsBecomeDrawingCommands()
        {
            // The color-table command carries plot id 2, which Style sets.
            Style(new MgdPlotStyleDataColorTable { Name = "Rainbow", IsContinous = true, Colors = new[] { 1f, 0f, 0f } });
            Style(new MgdPlotStyleDataVoid { SettingType = MgdPlotStyleDataVoid.MgdSettingType.DisableAutomaticDataRange });
            Style(new MgdPlotStyleDataString { SettingType = MgdPlotStyleDataString.MgdSettingType.ArrowScaleType, SettingValue = "log" });
            Style(new MgdPlotStyleDataDoubleArray { SettingType = MgdPlotStyleDataDoubleArray.MgdSettingType.IsoValues, SettingValue = new[] { 1.5, 2.5 } });
            // An IsoRange with a single value adds no command, so the list goes straight from
            // SetIsoLevels to ShowLegend.
            Style(new MgdPlotStyleDataDoubleArray { SettingType = MgdPlotStyleDataDoubleArray.MgdSettingType.IsoRange, SettingValue = new[] { 0.0 } });
            Style(new MgdPlotStyleDataBoolean { SettingType = MgdPlotStyleDataBoolean.MgdSettingType.HideAllAxesDecorations, SettingValue = true });
            Style(new MgdPlotStyleDataInteger { SettingType = MgdPlotStyleDataInteger.MgdSettingType.Color1, SettingValue = 255 });
            Style(new MgdPlotStyleDataDouble { SettingType = MgdPlotStyleDataDouble.MgdSettingType.MaximumRelativeArrowLength, SettingValue = 0.25 });
            GroupStyle(new MgdPlotGroupStyleDataString { SettingType = MgdPlotGroupStyleDataString.MgdSettingType.Title, SettingValue = "Velocity" });
            GroupStyle(new MgdPlotGroupStyleDataVoid { SettingType = MgdPlotGroupStyleDataVoid.MgdSettingType.InteractiveClear });
            GroupStyle(new MgdPlotGroupStyleDataDoubleMatrix { SettingType = MgdPlotGroupStyleDataDoubleMatrix.MgdSettingType.InteractivePoints,
                SettingValue = new[] { new[] { 1.0, 2.0 } } });
            GroupStyle(new MgdPlotGroupStyleDataDouble { SettingType = MgdPlotGroupStyleDataDouble.MgdSettingType.InteractiveLineSolidFrac, SettingValue = 0.5 });

            // Twelve settings give eleven commands, and setting names differ from command names:
            // HideAllAxesDecorations set to true gives ShowLegend(True), and Color1 gives
            // SetWireFrameColor.
            Assert.Equal(new[]
            {
                "SetColorTable(2, Rainbow, True, [1 0 0])", "EnableAutomaticRange(data)", "SetArrowScalingType(log)",
                "SetIsoLevels([1.5 2.5])", "ShowLegend(True)", "SetWireFrameColor(255)", "SetAutomaticScale(0.25)",
                "SetTitle(Velocity)", "InteractiveClear()", "InteractivePoints([[1 2]])", "InteractiveLineSolidFraction(0.5)"
            }, wrapper.Calls);
        }

        [Fact]
        public void MismatchedEventsAreDroppedAndUnnamedSettingsFail()
        {
            // A remove-plot event typed as NewPlot issues no command.
            Handle(new MgdEventRemovePlot { PlotID = 3 }, MgdRendererEventType.NewPlot);
            // An unknown boolean setting is ignored without error, while unknown integer and group
            // void settings throw ArgumentOutOfRangeException.
            Style(new MgdPlotStyleDataBoolean { SettingType = (MgdPlotStyleDataBoolean.MgdSettingType)99, SettingValue = true });
            Assert.Throws<ArgumentOutOfRangeException>(() =>
                Style(new MgdPlotStyleDataInteger { SettingType = (MgdPlotStyleDataInteger.MgdSettingType)99 }));
            Assert.Throws<ArgumentOutOfRangeException>(() =>
                GroupStyle(new MgdPlotGroupStyleDataVoid { SettingType = (MgdPlotGroupStyleDataVoid.MgdSettingType)99 }));
            // Neither the ignored events nor the throwing calls may have issued any command.
            Assert.Empty(wrapper.Calls);
        }
    }
}
