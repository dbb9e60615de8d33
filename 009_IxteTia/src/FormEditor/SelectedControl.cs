using System.Windows;

namespace IxteTia.FormEditor
{
    /// <summary>
    /// A form editor widget that is selected on the sketch canvas, with the control that stands
    /// for it there.
    /// </summary>
    public class SelectedControl
    {
        public SelectedControl(FormEditorWidget editorWidget, UIElement control)
        {
            EditorWidget = editorWidget;
            Control = control;
        }

        public FormEditorWidget EditorWidget { get; private set; }

        public UIElement Control { get; private set; }
    }
}
