/*
 * Replays a 'Tab' instruction that shows the tab named by 'tabtag' inside the widget named by
 * 'widgettag' on the context's dialog. Both tags are required and must be non-empty, and they are
 * checked before the dialog context, so a malformed element is rejected even when no dialog
 * exists. The optional 'action' attribute is parsed case-insensitively and defaults to SHOW.
 */
using System;
using System.Xml.Linq;


namespace IxteTia.XFiles.XML
{
    class XMLPlayerTab : XMLPlayerStatement
    {
        enum Action { ADD, REMOVE, SHOW }

        private static Action DEFAULT_ACTION = Action.SHOW;

        override public void run(XElement element, XMLPlayerContext context)
        {
            XAttribute widgetTagAttribute = element.Attribute(GetXMLXName("widgettag"));
            if (widgetTagAttribute == null || widgetTagAttribute.Value.Length == 0)
                throw new ArgumentException("Invalid 'Tab' instruction: Required 'widgettag' attribute missing.");
            XAttribute tabTagAttribute = element.Attribute(GetXMLXName("tabtag"));
            if (tabTagAttribute == null || tabTagAttribute.Value.Length == 0)
                throw new ArgumentException("Invalid 'Tab' instruction: Required 'tabtag' attribute missing.");
            if (context.XDlg == null)
                throw new ArgumentException("Invalid 'Tab' instruction: No dialog context.");
            Action action = DEFAULT_ACTION;
            XAttribute actionAttribute = element.Attribute(GetXMLXName("action"));
            if (actionAttribute != null)
            {
                try
                {
                    // Enum.Parse with ignoreCase accepts any casing, such as action="Show"; an
                    // unknown name throws ArgumentException, which is rethrown with the default
                    // action spelled in lower case.
                    action = (Action)Enum.Parse(typeof(Action), actionAttribute.Value, true);
                }
                catch (ArgumentException)
                {
                    throw new ArgumentException("Invalid 'Tab' instruction: Invalid value of optional 'action' attribute in XML X-file: '" + actionAttribute + "'; default value: " + DEFAULT_ACTION.ToString().ToLowerInvariant() + ").");
                }
            }
            switch (action)
            {
                case Action.ADD:
                    throw new NotImplementedException("Support for 'Tab' instruction with action 'add' not yet implemented.");
                case Action.REMOVE:
                    throw new NotImplementedException("Support for 'Tab' instruction with action 'remove' not yet implemented.");
                case Action.SHOW:
                    // Both tag values are passed exactly as given in the file, without trimming.
                    context.XDlg.showTab(widgetTagAttribute.Value, tabTagAttribute.Value);
                    break;
            }
        }
    }
}
