/*
 * Packs the layout of Form Editor widgets placed on a WPF Grid into one command: each widget's
 * position, size, alignment and cell, then each row's and column's sizing kind and actual size.
 * The constructor picks the command type from leavingGridMode, and GetLogicalCommunicationChannel
 * maps that type to a channel. Every array sent is parallel: index i of the widget arrays
 * describes widget i, and index i of the row or column arrays describes definition i of the grid.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxteTia.FormEditor;
using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Lets the Rennetor server know when widgets in the Form Editor canvas
    /// has moved as a result of a drag.
    /// </summary>
    public class FormEditorGridChangeCommand : MainWindowCommand {

        /// <summary>
        /// FormEditorGridChange Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewID">viewID.</param>
        /// <param name="grid">Grid</param>
        /// <param name="widgets">The widgets</param>
        /// <param name="horizontalMargin">horizontalMargin.</param>
        /// <param name="verticalMargin">verticalMargin.</param>
        /// <param name="leavingGridMode">leavingGridMode.</param>
        /// <param name="addToUndo">addToUndo.</param>
        /// <param name="resizedWidgetVertically">resizedWidgetVertically.</param>
        /// <param name="resizedWidgetHorizontally">resizedWidgetHorizontally.</param>
        public FormEditorGridChangeCommand(MainWindow mainWindow, string viewID, Grid grid, List<FormEditorWidget> widgets,
            int horizontalMargin, int verticalMargin, bool leavingGridMode, bool addToUndo, string resizedWidgetHorizontally, string resizedWidgetVertically) : base(mainWindow,
            leavingGridMode ? CommandType.FORM_EDITOR_GRID_TO_CANVAS : CommandType.FORM_EDITOR_DROP_ON_GRID) {
            // When leaving grid mode, a failure while gathering layout is caught and sent as an
            // "Error" parameter instead of escaping the constructor. On the drop-on-grid path the
            // exception propagates to the caller.
            if (leavingGridMode) {
                try {
                    this.addParameters(viewID, grid, widgets, horizontalMargin, verticalMargin, leavingGridMode, addToUndo, resizedWidgetHorizontally, resizedWidgetVertically);
                } catch (System.Exception e) {
                    // All collection loops in addParameters run before its first AddParameter
                    // call. A failure in a loop therefore leaves only this "Error" entry, with no
                    // layout parameters.
                    AddParameter("Error", e.Message);
                }
            } else {
                this.addParameters(viewID, grid, widgets, horizontalMargin, verticalMargin, leavingGridMode, addToUndo, resizedWidgetHorizontally, resizedWidgetVertically);
            }
        }

        /// <summary>
        /// Reads the layout from the live visual tree, so the grid and widgets must already be
        /// arranged for ActualWidth, ActualHeight and TranslatePoint to give meaningful values.
        /// </summary>
        private void addParameters(string viewID, Grid grid, List<FormEditorWidget> widgets,
            int horizontalMargin, int verticalMargin, bool leavingGridMode, bool addToUndo, string resizedWidgetHorizontally, string resizedWidgetVertically) {
            List<string> entityPaths = new List<string>();
            List<int> xPositions = new List<int>();
            List<int> yPositions = new List<int>();
            List<int> widths = new List<int>();
            List<int> heights = new List<int>();
            List<string> horizontalAlignments = new List<string>();
            List<string> verticalAlignments = new List<string>();
            List<int> rows = new List<int>();
            List<int> columns = new List<int>();
            List<int> rowspans = new List<int>();
            List<int> colspans = new List<int>();

            foreach (FormEditorWidget editorWidget in widgets) {
                FrameworkElement widget = editorWidget.Widget;
                // Gives the widget's origin in the grid's coordinate space, so nesting inside the
                // grid does not change the result.
                Point point = widget.TranslatePoint(new Point(0, 0), grid);
                entityPaths.Add(editorWidget.EntityPath);
                // The widget's own margin is swapped for the shared margin before the position is
                // sent.
                int deltaX = horizontalMargin - (int) widget.Margin.Left;
                int deltaY = verticalMargin - (int) widget.Margin.Top;
                // Example: point.X = 57.6, Margin.Left = 5 and horizontalMargin = 10 give deltaX =
                // 5 and floor(57.6) + 5 = 62. Max(10, 62) keeps 62, and no result can be smaller
                // than the margin.
                xPositions.Add(System.Math.Max(horizontalMargin, (int) System.Math.Floor(point.X) + deltaX));
                yPositions.Add(System.Math.Max(verticalMargin, (int) System.Math.Floor(point.Y) + deltaY));
                // -1 marks a stretched widget whose width follows its cell. Leaving grid mode
                // always sends the actual width, truncated to an int.
                widths.Add((widget.HorizontalAlignment != System.Windows.HorizontalAlignment.Stretch || leavingGridMode) ? (int)widget.ActualWidth : -1);
                heights.Add((widget.VerticalAlignment != System.Windows.VerticalAlignment.Stretch || leavingGridMode) ? (int)widget.ActualHeight : -1);
                horizontalAlignments.Add(widget.HorizontalAlignment.ToString());
                verticalAlignments.Add(widget.VerticalAlignment.ToString());
                // These are the attached Grid properties, so a widget never assigned a cell
                // reports row 0, column 0 and spans of 1.
                rows.Add(Grid.GetRow(widget));
                columns.Add(Grid.GetColumn(widget));
                rowspans.Add(Grid.GetRowSpan(widget));
                colspans.Add(Grid.GetColumnSpan(widget));
            }
            List<string> rowDefs = new List<string>();
            List<string> colDefs = new List<string>();
            List<int> actualHeights = new List<int>();
            List<int> actualWidths = new List<int>();
            List<int> fixedRows = new List<int>();
            List<int> fixedColumns = new List<int>();

            // Auto rows map to "none", star rows to "grow" and pixel rows to "fixed". Only fixed
            // rows carry a non-zero FixedRows value, the pixel height truncated to an int.
            foreach (RowDefinition row in grid.RowDefinitions) {
                if (row.Height.IsAuto) {
                    rowDefs.Add("none");
                    fixedRows.Add(0);
                } else if (row.Height.IsStar) {
                    rowDefs.Add("grow");
                    fixedRows.Add(0);
                } else {
                    rowDefs.Add("fixed");
                    fixedRows.Add((int)row.Height.Value);
                }
                // Recorded for every row whatever its kind, so ActualHeights lines up index for
                // index with RowDefinitions.
                actualHeights.Add((int)row.ActualHeight);
            }

            // Same mapping as the rows, applied to columns: "none", "grow" or "fixed" with the
            // pixel width in FixedColumns.
            foreach (ColumnDefinition col in grid.ColumnDefinitions) {
                if (col.Width.IsAuto) {
                    colDefs.Add("none");
                    fixedColumns.Add(0);
                } else if (col.Width.IsStar) {
                    colDefs.Add("grow");
                    fixedColumns.Add(0);
                } else {
                    colDefs.Add("fixed");
                    fixedColumns.Add((int)col.Width.Value);
                }
                actualWidths.Add((int)col.ActualWidth);
            }

            AddParameter("LeavingGrid", leavingGridMode);
            // The resized-widget entries are optional and are sent only when the caller passes a
            // non-null value.
            if (resizedWidgetHorizontally != null) {
                AddParameter("ResizedWidgetHorizontally", resizedWidgetHorizontally);
            }
            if (resizedWidgetVertically != null) {
                AddParameter("ResizedWidgetVertically", resizedWidgetVertically);
            }
            AddParameter("GridWidth", (int) grid.ActualWidth);
            AddParameter("GridHeight", (int) grid.ActualHeight);
            AddParameter("ViewContainer", viewID);
            AddParameter("EntityPaths", entityPaths.ToArray());
            AddParameter("Xpos", xPositions.ToArray());
            AddParameter("Ypos", yPositions.ToArray());
            AddParameter("Widths", widths.ToArray());
            AddParameter("Heights", heights.ToArray());
            AddParameter("HorizontalAlignments", horizontalAlignments.ToArray());
            AddParameter("VerticalAlignments", verticalAlignments.ToArray());
            AddParameter("Rows", rows.ToArray());
            AddParameter("Columns", columns.ToArray());
            AddParameter("RowSpans", rowspans.ToArray());
            AddParameter("ColumnSpans", colspans.ToArray());
            AddParameter("RowDefinitions", rowDefs.ToArray());
            AddParameter("ColumnDefinitions", colDefs.ToArray());
            AddParameter("FixedColumns", fixedColumns.ToArray());
            AddParameter("FixedRows", fixedRows.ToArray());
            AddParameter("ActualHeights", actualHeights.ToArray());
            AddParameter("ActualWidths", actualWidths.ToArray());
            AddParameter("HorizontalMargin", horizontalMargin);
            AddParameter("VerticalMargin", verticalMargin);
            AddParameter("AddToUndo", addToUndo);

        }

        /// <summary>
        /// The command type chosen in the constructor decides the channel. Grid-to-canvas goes on
        /// CONTROL and drop-on-grid on EVENT.
        /// </summary>
        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            if (CommandName == BridgeCommand.CommandType.FORM_EDITOR_GRID_TO_CANVAS) {
                return BridgeCommand.Channel.CONTROL;
            }
            else {
                return BridgeCommand.Channel.EVENT;
            }
        }
    }
}
