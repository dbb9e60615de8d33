/*
 * Plays a 'State' element by setting a checkbox, check-border panel or toggle button in the
 * current dialog to the selected or cleared state. The tag, the selected attribute and a dialog in
 * the context are all required. The control attribute, parsed case-insensitively, defaults to
 * checkbox.
 */
using System;
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
  public class XMLPlayerState : XMLPlayerStatement
  {
    private enum Control { CHECKBORDER, CHECKBOX, TOGGLEBUTTON }

    private static Control DEFAULT_CONTROL = Control.CHECKBOX;

    public override void run(XElement element, XMLPlayerContext context)
    {
      XAttribute tag = element.Attribute(GetXMLXName("tag"));
      XAttribute value = element.Attribute(GetXMLXName("selected"));

      if (tag == null || tag.Value.Length == 0)
      {
        throw new ArgumentException("Invalid 'State' instruction: Missing or empty 'tag' attribute.");
      }
      if (value == null)
      {
        throw new ArgumentException("Invalid 'State' instruction: Missing 'selected' attribute.");
      }
      if (context.XDlg == null)
      {
        throw new ArgumentException("Invalid 'State' instruction: No dialog context.");
      }

      XAttribute type = element.Attribute(GetXMLXName("control"));
      Control controlType;
      if (type == null)
      {
        controlType = DEFAULT_CONTROL;
      }
      else
      {
        try
        {
          controlType = (Control) Enum.Parse(typeof(Control), type.Value, true);
        }
        catch (ArgumentException)
        {
          throw new ArgumentException("Invalid 'State' instruction: Invalid value" +
                                      " of optional 'type' attribute in XML X-file: '" + type + "';" +
                                      " default value: " + DEFAULT_CONTROL.ToString().ToLowerInvariant() + ").");
        }
      }

      // Only "true" or "false" in any case is accepted, so "TRUE" selects and "yes" throws.
      bool selected = value.Value.ToLowerInvariant().Equals("true");
      if (!selected && !value.Value.ToLowerInvariant().Equals("false"))
      {
        throw new ArgumentException("Invalid 'State' instruction: Invalid value of 'selected' attribute: '" +
                                    value + "'.");
      }

      // Each control kind maps to its own dialog setter, all taking the tag and the parsed flag.
      switch (controlType)
      {
        case Control.CHECKBOX:
          context.XDlg.setCheck(tag.Value, selected);
          break;

        case Control.CHECKBORDER:
          context.XDlg.setCheckBorderPanel(tag.Value, selected);
          break;

        case Control.TOGGLEBUTTON:
          context.XDlg.setToggleButton(tag.Value, selected);
          break;

        default:
          throw new ArgumentException("No support for 'State' instruction of type '" + type + "'.");
      }
    }
  }
}
