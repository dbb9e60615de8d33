/*
 * Plays an 'Option' element by setting the radio button named by its non-empty value attribute in
 * the dialog that an earlier Dialog element put in the context.
 */
using System;
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
  internal class XMLPlayerOption : XMLPlayerStatement
  {
    public override void run(XElement element, XMLPlayerContext context)
    {
      XAttribute value = element.Attribute(GetXMLXName("value"));
      if (value == null || value.Value.Length == 0)
      {
        throw new ArgumentException("Invalid 'Option' instruction: Required 'value' attribute missing.");
      }

      if (context.XDlg == null)
      {
        throw new ArgumentException("Invalid 'Option' instruction: No dialog context.");
      }

      context.XDlg.setRadio(value.Value);
    }
  }
}
