/*
 * Asks for the state of a named action, scoped to a view and to a widget only when the overload
 * supplies them.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class GetActionStateCommand : MainWindowCommand
	{
		public GetActionStateCommand(MainWindow mainWindow, string actionName) : base(mainWindow, CommandType.GETACTIONSTATE)
		{
			AddParameter("ActionName", actionName);
		}
		
		/// <summary>
		/// Each overload adds only the tags it receives, so the first overload sends neither
		/// ViewTag nor WidgetTag.
		/// </summary>
		public GetActionStateCommand(MainWindow mainWindow, string viewTag, string actionName) : base(mainWindow, CommandType.GETACTIONSTATE)
		{
			AddParameter("ActionName", actionName);
			AddParameter("ViewTag", viewTag);
		}

		public GetActionStateCommand(MainWindow mainWindow, string viewTag, string widgetTag, string actionName) : base(mainWindow, CommandType.GETACTIONSTATE)
		{
			AddParameter("ActionName", actionName);
			AddParameter("WidgetTag", widgetTag);
			AddParameter("ViewTag", viewTag);
		}
	}
}
