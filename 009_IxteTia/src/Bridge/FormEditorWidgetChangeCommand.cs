using System.Collections.Generic;
using System.Linq;
using IxteTia.FormEditor;
using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Informs the server about the changes in Formeditorwidgets. I.e. changes in the
    /// position, selection, and whether the widget has been resized. This command is
    /// called frequently, whenever the Form Editor widgets are updated.
    /// </summary>
    internal class FormEditorWidgetChangeCommand : MainWindowCommand {

        /// <summary>
        /// FormEditorWidget Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewID">viewID.</param>
        /// <param name="editorWidgets">All form editor widgets</param>
        /// <param name="selectedEditorWidgets">The selected form editor widgets</param>
        /// <param name="horizontalMargin">horizontalMargin.</param>
        /// <param name="verticalMargin">verticalMargin.</param>
        /// <param name="lastClickedWidget">lastClickedWidget.</param>
        /// <param name="hasResizedWidgetHorizontally">hasResizedWidgetHorizontally.</param>
        /// <param name="hasResizedWidgetVertically">hasResizedWidgetVertically.</param>
        /// <param name="addToUndoStack">addToUndoStack.</param>
        /// <param name="updateTreeSelect">updateTreeSelect.</param>
        public FormEditorWidgetChangeCommand(MainWindow mainWindow, string viewID, List<FormEditorWidget> editorWidgets, List<FormEditorWidget> selectedEditorWidgets, int horizontalMargin, int verticalMargin, 
            FormEditorWidget lastClickedWidget, bool hasResizedWidgetHorizontally,  bool hasResizedWidgetVertically, bool addToUndoStack, bool updateTreeSelect) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_WIDGET_CHANGE) {
            // Moves the last clicked widget to the front only when it is selected. This changes
            // the caller's list in place.
            if (selectedEditorWidgets.Contains(lastClickedWidget)) {
                editorWidgets.Remove(lastClickedWidget);
                editorWidgets.Insert(0, lastClickedWidget);
            }
            List<string> entityPaths = new List<string>();
            List<string> selections = new List<string>();
            List<int> xpos = new List<int>();
            List<int> ypos = new List<int>();
            List<int> zpos = new List<int>();
            List<int> widths = new List<int>();
            List<int> heights = new List<int>();

            foreach (FormEditorWidget editorWidget in editorWidgets) {
                // Widgets not yet loaded are skipped in every array, so the arrays stay parallel
                // but may be shorter than the input list.
                if (editorWidget.Widget.IsLoaded) {
                    xpos.Add(editorWidget.XPos);
                    ypos.Add(editorWidget.YPos);
                    zpos.Add(editorWidget.ZPos);
                    widths.Add(editorWidget.Width);
                    heights.Add(editorWidget.Height);
                    entityPaths.Add(editorWidget.EntityPath);
                    // Selection goes as "on" or "off" strings, not booleans.
                    selections.Add(selectedEditorWidgets.Contains(editorWidget) ? "on" : "off");
                }
            }
            AddParameter("ViewContainer", viewID);
            AddParameter("EntityPaths", entityPaths.ToArray());
            AddParameter("Selected", selections.ToArray());
            AddParameter("Xpos", xpos.ToArray());
            AddParameter("Ypos", ypos.ToArray());
            AddParameter("Zpos", zpos.ToArray());
            AddParameter("Width", widths.ToArray());
            AddParameter("Height", heights.ToArray());
            AddParameter("HorizontalMargin", horizontalMargin);
            AddParameter("VerticalMargin", verticalMargin);
            AddParameter("ResizedHorizontally", hasResizedWidgetHorizontally);
            AddParameter("ResizedVertically", hasResizedWidgetVertically);
            AddParameter("AddToUndo", addToUndoStack);
            AddParameter("TreeSelect", updateTreeSelect);
        }
    }
}
