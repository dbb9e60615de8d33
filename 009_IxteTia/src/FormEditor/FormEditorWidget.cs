using System.Windows;

namespace IxteTia.FormEditor
{
    /// <summary>
    /// A widget placed in the form editor: the control shown and where it stands in the form, by
    /// the path of the entity it was built from.
    /// </summary>
    public class FormEditorWidget
    {
        public FormEditorWidget(FrameworkElement widget, string entityPath)
        {
            Widget = widget;
            EntityPath = entityPath;
        }

        public FrameworkElement Widget { get; private set; }

        public string EntityPath { get; private set; }

        public int XPos { get; set; }

        public int YPos { get; set; }

        public int ZPos { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
