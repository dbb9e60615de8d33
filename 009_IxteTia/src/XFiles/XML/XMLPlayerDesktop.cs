/*
 * Plays a 'Desktop' element by switching x to the desktop named by its tag attribute, which must
 * be present and non-empty.
 */
using System;
using System.Xml.Linq;
using Rennetor.Logging;

namespace IxteTia.XFiles.XML
{
  internal class XMLPlayerDesktop : XMLPlayerStatement
  {
    public override void run(XElement element, XMLPlayerContext context)
    {
      XAttribute tag = element.Attribute(GetXMLXName("tag"));
      if (tag == null || tag.Value.Length == 0)
      {
        throw new ArgumentException("Invalid 'Desktop' instruction: Required 'tag' attribute missing.");
      }

      x.setActiveDesktop(tag.Value);
    }
  }
}
