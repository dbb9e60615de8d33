/*
 * Plays one 'Action' element from an X-file. It reads the tag plus optional context, section,
 * widget, window and menu attributes and picks one action context. It then checks that the
 * attributes that context needs are present and forwards the action either to the shared x object
 * or to the open dialog in context.XDlg. Section and widget actions need an earlier Dialog element
 * to have set XDlg. A menu tag, when given, refreshes that menu before the action runs.
 */
using System;
using System.Xml.Linq;
using RallaVik;

namespace IxteTia.XFiles.XML
{
  public class XMLPlayerAction : XMLPlayerStatement
  {
    private enum ActionContext { DEFAULT, LOCAL, MATERIAL, SECTION, WIDGET, WINDOW, UNASSIGNED }

    /// <summary>
    /// Never assigned, so it keeps the enum's zero value, DEFAULT; an element with no context and
    /// no target tag therefore takes the DEFAULT branch of the switch.
    /// </summary>
    private static ActionContext DEFAULT_CONTEXT;

    public override void run(XElement element, XMLPlayerContext context)
    {
      XAttribute tag = element.Attribute(GetXMLXName("tag"));
      if (tag == null)
      {
        throw new ArgumentException("Invalid 'Action' instruction: Missing 'tag' attribute.");
      }

      ActionContext actionContext = ActionContext.UNASSIGNED;

      XAttribute ctxAttr = element.Attribute(GetXMLXName("context"));
      XAttribute sectionTag = element.Attribute(GetXMLXName("sectiontag"));
      XAttribute widgetTag = element.Attribute(GetXMLXName("widgettag"));
      XAttribute windowTag = element.Attribute(GetXMLXName("windowtag"));

      XAttribute menuTag = element.Attribute(GetXMLXName("menutag"));

      // An explicit context attribute, parsed case-insensitively, wins over the target tags.
      // Without it, the first present tag in the order section, widget, window decides, so an
      // element with both sectiontag and widgettag is a section action.
      if (ctxAttr != null)
      {
        try
        {
          actionContext = (ActionContext) Enum.Parse(typeof(ActionContext), ctxAttr.Value, true);
        }
        catch (Exception)
        {
          throw new ArgumentException("Invalid 'Action' instruction: Invalid value of optional 'context'" +
                                      " attribute in XML X-file: '" + ctxAttr.Value + "'.");
        }
      }
      else if (sectionTag == null && widgetTag == null && windowTag == null)
      {
        actionContext = DEFAULT_CONTEXT;
      }
      else if (sectionTag != null)
      {
        actionContext = ActionContext.SECTION;
      }
      else if (widgetTag != null)
      {
        actionContext = ActionContext.WIDGET;
      }
      else if (windowTag != null)
      {
        actionContext = ActionContext.WINDOW;
      }

      if ((actionContext == ActionContext.SECTION || actionContext == ActionContext.WIDGET) &&
          context.XDlg == null)
      {
        throw new ArgumentException("Invalid 'Action' instruction of type '" +
                                    actionContext.ToString().ToLowerInvariant() + "': No dialog context.");
      }

      // An empty menutag is rejected for every context before the switch, while a missing one just
      // skips the menu refresh.
      if (menuTag != null && menuTag.Value.Length == 0)
      {
        throw new ArgumentException("Invalid 'Action' instruction of type '" +
                                    actionContext.ToString().ToLowerInvariant() + "': Empty 'menutag' attribute.");
      }

      switch (actionContext)
      {
        case ActionContext.DEFAULT:
          if (menuTag != null)
          {
            x.refreshMenuInToolbar(menuTag.Value);
            // Only this default-with-menu call passes the context name and menu tag along with the
            // action tag; without a menu the tag alone is sent.
            x.action(tag.Value, DEFAULT_CONTEXT.ToString().ToLowerInvariant(), menuTag.Value);
          }
          else
          {
            x.action(tag.Value);
          }
          break;

        case ActionContext.LOCAL:
        case ActionContext.MATERIAL:
          if (menuTag != null)
          {
            x.refreshMenuInToolbar(menuTag.Value);
          }
          x.action(tag.Value, actionContext.ToString().ToLowerInvariant());
          break;

        case ActionContext.SECTION:
          if (menuTag != null)
          {
            context.XDlg.sectionMenuRefresh(sectionTag.Value, menuTag.Value);
          }
          context.XDlg.sectionAction(sectionTag.Value, tag.Value);
          break;

        case ActionContext.WIDGET:
          if (menuTag != null)
          {
            context.XDlg.widgetMenuRefresh(widgetTag.Value, menuTag.Value);
          }
          context.XDlg.widgetAction(widgetTag.Value, tag.Value);
          break;

        case ActionContext.WINDOW:
          // windowTag can still be null here when the context attribute names window explicitly.
          if (windowTag == null || windowTag.Value.Length == 0)
          {
            throw new ArgumentException("Invalid 'Action' instruction of type '" +
                                        actionContext.ToString().ToLowerInvariant() + "': Required attribute 'windowtag' missing.");
          }
          if (menuTag != null)
          {
            x.refreshMenuInLocalToolbar(windowTag.Value, menuTag.Value);
          }
          x.windowAction(windowTag.Value, tag.Value);
          break;

        default:
          throw new NotImplementedException("No support implemented for 'Action' instruction of type '" + ctxAttr.Value + "'.");
      }
    }
  }
}
