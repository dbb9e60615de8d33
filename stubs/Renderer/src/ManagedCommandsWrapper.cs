// Stand-in for the CAD add-in's drawing commands (see the class comment).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Rennetor.ComAddIn.AddIn.DesktopHostHandling.ManagedRenderEvents
{
    /// <summary>
    /// Stand-in for the managed face of the CAD-side drawing commands, which 017's PlotEvents
    /// drives. The CAD add-in and its drawing can't be had here: each call records what it was
    /// asked to draw, in order, in Calls.
    /// </summary>
    public class ManagedCommandsWrapper
    {
        /// <summary>One line per call: its name and its arguments, e.g. "RemovePlot(3)".</summary>
        public readonly List<string> Calls = new List<string>();

        /// <summary>
        /// Every command only appends a line to Calls through Record. Format writes numbers with
        /// the invariant culture and writes any enumerable other than a string in brackets,
        /// recursing into nested ones, so SetColorRange(new[] { 0.5, 2.0 }) records
        /// "SetColorRange([0.5 2])". The interactive point methods cast their jagged array to
        /// object so that it stays one argument instead of becoming the params array itself.
        /// </summary>
        private void Record(string name, params object[] args)
        {
            Calls.Add(name + "(" + string.Join(", ", args.Select(Format)) + ")");
        }

        private static string Format(object arg)
        {
            if (arg is IEnumerable items && !(arg is string))
                return "[" + string.Join(" ", items.Cast<object>().Select(Format)) + "]";
            return arg == null ? "null" : Convert.ToString(arg, CultureInfo.InvariantCulture);
        }

        public void CreatePlot(int plotId, string plotType) { Record("CreatePlot", plotId, plotType); }

        public void RemovePlot(int plotId) { Record("RemovePlot", plotId); }

        public void ClearScene(string sceneTag) { Record("ClearScene", sceneTag); }

        public void FillPlot(string objectType, string plotId, string groups, string[] dataTypes, List<float> data,
            List<float> dataBounds, int[] datasetBounds, List<int> elementIndices, List<float> verticesGroup,
            List<int> normalIndexMap, List<float> normalsGroup)
        {
            Record("FillPlot", objectType, plotId, groups, dataTypes, data, dataBounds, datasetBounds, elementIndices,
                verticesGroup, normalIndexMap, normalsGroup);
        }

        public void FillPlotInteractive(string objectType, string plotId, string groups, List<int> elementIndices,
            List<float> verticesGroup)
        {
            Record("FillPlotInteractive", objectType, plotId, groups, elementIndices, verticesGroup);
        }

        public void SetColorTable(int plotId, string name, bool continuous, float[] colors) { Record("SetColorTable", plotId, name, continuous, colors); }

        public void EnableAutomaticRange(string rangeType) { Record("EnableAutomaticRange", rangeType); }

        public void SetArrowBase(string arrowBase) { Record("SetArrowBase", arrowBase); }

        public void SetArrowScalingType(string scalingType) { Record("SetArrowScalingType", scalingType); }

        public void SetTitle(string title) { Record("SetTitle", title); }

        public void SetColorRange(double[] range) { Record("SetColorRange", range); }

        public void SetDataRange(double[] range) { Record("SetDataRange", range); }

        public void SetIsoLevels(double[] levels) { Record("SetIsoLevels", levels); }

        public void SymmetricColorTable(bool flag) { Record("SymmetricColorTable", flag); }

        public void ShowMeshWireFrame(bool flag) { Record("ShowMeshWireFrame", flag); }

        public void ShowMeshFaces(bool flag) { Record("ShowMeshFaces", flag); }

        public void ShowLegend(bool flag) { Record("ShowLegend", flag); }

        public void ReverseColorTable(bool flag) { Record("ReverseColorTable", flag); }

        public void SetSolidColor(int color) { Record("SetSolidColor", color); }

        public void SetWireFrameColor(int color) { Record("SetWireFrameColor", color); }

        public void SetArrowLogRange(double range) { Record("SetArrowLogRange", range); }

        public void SetAutomaticScale(double scale) { Record("SetAutomaticScale", scale); }

        public void SetCometTailScale(double scale) { Record("SetCometTailScale", scale); }

        public void InteractiveClear() { Record("InteractiveClear"); }

        public void InteractiveLinePoints(double[][] points) { Record("InteractiveLinePoints", (object)points); }

        public void InteractivePoints(double[][] points) { Record("InteractivePoints", (object)points); }

        public void InteractiveLineSolidFraction(double fraction) { Record("InteractiveLineSolidFraction", fraction); }
    }
}
