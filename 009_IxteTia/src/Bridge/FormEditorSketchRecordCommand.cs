using System.Collections.Generic;
using System.Windows.Controls;
using IxteTia.FormEditor;
using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Lets the Rennetor server know when widgets in the Form Editor has moved in the
    /// Sketch tab as a result of a drag and drop, resize and selection
    /// </summary>
    public class FormEditorSketchRecordCommand : MainWindowCommand {

        /// <summary>
        /// Sent by member name, so renaming a member changes the wire value.
        /// </summary>
        public enum Type {
            MOVE,
            RESIZEWIDTH,
            RESIZEHEIGHT,
            SELECT,
            MULTISELECT,
            MARGIN
        }

        /// <summary>
        /// FormEditorSketchRecord Command
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="controls">controls.</param>
        /// <param name="type">type.</param>
        public FormEditorSketchRecordCommand(MainWindow mainWindow, ICollection<SelectedControl> controls, FormEditorSketchRecordCommand.Type type) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_SKETCH_RECORD) {
            List<string> entityPaths = new List<string>();
            List<int> left = new List<int>();
            List<int> top = new List<int>();
            foreach (SelectedControl control in controls) {
                entityPaths.Add(control.EditorWidget.EntityPath);
                // Canvas coordinates are reported 20 less; for example Left 120 is sent as 100. A
                // control with no Left set gives NaN, and casting that to int has no defined
                // result.
                left.Add((int)Canvas.GetLeft(control.Control) - 20);
                top.Add((int)Canvas.GetTop(control.Control) - 20);
            }
            AddParameter("EntityPaths", entityPaths.ToArray());
            AddParameter("Left", left.ToArray());
            AddParameter("Top", top.ToArray());
            AddParameter("Type", type.ToString());
        }

        /// <summary>
        /// FormEditorSketchRecord Command (margin).
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="delta">delta.</param>
        /// <param name="type">type.</param>
        public FormEditorSketchRecordCommand(MainWindow mainWindow, int delta, Type type) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_SKETCH_RECORD) {
            // Carries only the delta and type, no widget paths.
            AddParameter("Delta", delta);
            AddParameter("Type", type.ToString());
        }

        /// <summary>
        /// FormEditorSketchRecord Command (resize and selection).
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="widget">widget.</param>
        /// <param name="select">select.</param>
        /// <param name="clearOthers">clearOthers.</param>
        /// <param name="type">type.</param>
        public FormEditorSketchRecordCommand(MainWindow mainWindow, FormEditorWidget widget, bool select, bool clearOthers, Type type) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_SKETCH_RECORD) {
            AddParameter("EntityPath", widget.EntityPath);
            AddParameter("Select", select);
            AddParameter("Clear", clearOthers);
            AddParameter("Type", type.ToString());
        }

        /// <summary>
        /// FormEditorSketchRecord Command (drag and drop).
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="controls">controls.</param>
        /// <param name="type">type.</param>
        public FormEditorSketchRecordCommand(MainWindow mainWindow, ICollection<FormEditorWidget> controls, Type type) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_SKETCH_RECORD) {
            List<string> entityPaths = new List<string>();
            foreach (FormEditorWidget control in controls) {
                entityPaths.Add(control.EntityPath);
            }
            AddParameter("EntityPaths", entityPaths.ToArray());
            AddParameter("Type", type.ToString());
        }

        /// <summary>
        /// FormEditorSketchRecord Command (move margin grip).
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="newMargin">newMargin.</param>
        /// <param name="horizontal">horizontal.</param>
        /// <param name="type">type.</param>
        public FormEditorSketchRecordCommand(MainWindow mainWindow, int newMargin, bool horizontal, Type type) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_SKETCH_RECORD) {
            AddParameter("Margin", newMargin);
            AddParameter("Horizontal", horizontal);
            AddParameter("Type", type.ToString());
        }
    }
}
