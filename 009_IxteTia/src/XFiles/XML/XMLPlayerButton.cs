/*
 * Plays a 'Button' element by clicking the push button with the given non-empty tag in the dialog
 * that an earlier Dialog element stored in the player context.
 */
using System;
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
  internal class XMLPlayerButton : XMLPlayerStatement
  {
    public override void run(XElement element, XMLPlayerContext context)
    {
      XAttribute tag = element.Attribute(GetXMLXName("tag"));
      if (tag == null || tag.Value.Length == 0)
      {
        throw new ArgumentException("Invalid 'Button' instruction: Required 'tag' attribute missing.");
      }

      if (context.XDlg == null)
      {
        throw new ArgumentException("Invalid 'Button' instruction: No dialog context.");
      }

      context.XDlg.clickPushButton(tag.Value);
    }
  }
}
