/*
 * A widget change of type SECTION that also carries a SectionTag next to the base tag, view and
 * value.
 */
using System.Windows;

namespace IxteTia.Bridge
{
    public class WidgetSectionChangeCommand : WidgetChangeCommand
    {
        public WidgetSectionChangeCommand(MainWindow mainWindow, string tag, string viewTag, string sectionTag, string value)
            : base(mainWindow, tag, viewTag, ChangeWidgetType.SECTION, value)
        {
            AddParameter("SectionTag", sectionTag);
        }
    }
}
