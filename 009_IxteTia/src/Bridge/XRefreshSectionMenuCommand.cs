/*
 * Asks for a refresh of a menu within a section of a view, each one identified by its tag.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public class XRefreshSectionMenuCommand : MainWindowCommand
	{
		public XRefreshSectionMenuCommand(MainWindow mainWindow, string viewTag, string sectionTag, string menuTag) : base(mainWindow, CommandType.XREFRESHSECTIONMENU)
		{
			AddParameter("ViewTag", viewTag);
			AddParameter("SectionTag", sectionTag);
			AddParameter("MenuTag", menuTag);
		}
	}
}
