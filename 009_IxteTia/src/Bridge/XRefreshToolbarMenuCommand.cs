/*
 * Asks for a refresh of a toolbar widget's menu within a view, each one identified by its tag.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class XRefreshToolbarMenuCommand : MainWindowCommand
	{
		public XRefreshToolbarMenuCommand(MainWindow mainWindow, string viewTag, string widgetTag, string menuTag) : base(mainWindow, CommandType.XREFRESHTOOLBARMENU)
		{
			AddParameter("ViewTag", viewTag);
			AddParameter("WidgetTag", widgetTag);
			AddParameter("MenuTag", menuTag);
		}
	}
}
