/*
 * Replays text into the dialog's 'code' area, either inserting it at a position or replacing the
 * whole contents. The optional 'mode' attribute selects the action and defaults to INSERT; the
 * optional 'position' attribute defaults to 0 and is used only when inserting. The text comes from
 * the element's own content.
 */
using System;
using System.Xml.Linq;


namespace IxteTia.XFiles.XML
{
    class XMLPlayerMethodEditorCode : XMLPlayerStatement
    {
        enum Mode { INSERT, REPLACE };

        private static Mode DEFAULT_MODE = Mode.INSERT;

        override public void run(XElement element, XMLPlayerContext context)
        {   
            // The dialog check comes before any attribute is read, so a missing dialog is reported
            // even when the attributes are malformed.
            if (context.XDlg == null)
                throw new ArgumentException("Invalid 'Editor' instruction: No dialog context.");
            Mode mode = DEFAULT_MODE;
            XAttribute modeAttribute = element.Attribute(GetXMLXName("mode"));
            if (modeAttribute != null)
            {
                try
                {
                    // Parsing ignores case, so mode="replace" selects REPLACE.
                    mode = (Mode)Enum.Parse(typeof(Mode), modeAttribute.Value, true);
                }
                catch (Exception)
                {
                    throw new ArgumentException("Invalid 'MethodEditorCode' instruction: Invalid value of optional 'mode' attribute in XML X-file: '" + modeAttribute.Value + "'.");
                }
            }
            int pos = 0;
            XAttribute posAttribute = element.Attribute(GetXMLXName("position"));
            if (posAttribute != null)
            {
                try
                {
                    pos = Convert.ToInt32(posAttribute.Value, 10);
                }
                catch (Exception)
                {
                    throw new ArgumentException("Invalid MethodEditorCode instruction: Value of 'position' attribute is not a number: " + posAttribute + ".");
                }
            }
            String text = element.Value;
            // If the content still starts with the CDATA opener and ends with its closer, both are
            // stripped: 9 characters come off the front and 12 in total, so "<![CDATA[x=1;]]>"
            // becomes "x=1;".
            if (text.StartsWith("<![CDATA[")
                && text.EndsWith("]]>"))
                text = text.Substring(9, text.Length - 12);
            switch (mode)
            {
                case Mode.INSERT:
                    context.XDlg.insertTextInCodeArea("code", text, pos);
                    break;
                case Mode.REPLACE:
                    context.XDlg.setCodeArea("code", text);
                    break;
            }
        }
    }
}
