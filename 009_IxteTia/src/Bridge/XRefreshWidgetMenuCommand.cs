/*
 * Asks for a refresh of a widget's menu within a view, each one identified by its tag.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class XRefreshWidgetMenuCommand : MainWindowCommand
	{
		public XRefreshWidgetMenuCommand(MainWindow mainWindow, string viewTag, string widgetTag, string menuTag) : base(mainWindow, CommandType.XREFRESHWIDGETMENU)
		{
			AddParameter("ViewTag", viewTag);
			AddParameter("WidgetTag", widgetTag);
			AddParameter("MenuTag", menuTag);
		}
	}
}
