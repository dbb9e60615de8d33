/*
 * Plays a 'Dialog' element: run opens the tagged dialog through x and stores it in the context for
 * nested Button, Option, State and Action elements, and onClose clears it.
 */
using System;
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
  public class XMLPlayerDialog : XMLPlayerStatement
  {
    public override void run(XElement element, XMLPlayerContext context)
    {
      XAttribute tag = element.Attribute(GetXMLXName("tag"));
      if (tag == null)
      {
        throw new ArgumentException("Invalid 'Dialog' instruction: Missing 'tag' attribute.");
      }

      context.XDlg = x.dialog(tag.Value);
    }

    public override void onClose(XElement element, XMLPlayerContext context)
    {
      context.XDlg = null;
      base.onClose(element, context);
    }
  }
}
