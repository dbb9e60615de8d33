/*
 * Replays an instruction that sets one widget's height or width in the form editor. The element
 * name picks both the attribute read ('height' or 'width') and the dialog method called, and the
 * widget path in 'entitypath' is required in either case.
 */
using System;
using System.Xml.Linq;


namespace IxteTia.XFiles.XML
{
    class XMLPlayerFormEditorWidgetSize : XMLPlayerStatement
    {
        override public void run(XElement element, XMLPlayerContext context)
        {
            String elementName = element.Name.LocalName;
            String nameOfAttribute = null;
            switch (elementName)
            {
                case "FormEditorWidgetHeight":
                    nameOfAttribute = "height";
                    break;
                case "FormEditorWidgetWidth":
                    nameOfAttribute = "width";
                    break;
            }
            // The path is validated before the size, so a missing path is reported even when the
            // size attribute is also absent or malformed.
            XAttribute widgetAttribute = element.Attribute(GetXMLXName("entitypath"));
            if (widgetAttribute == null)
                throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing 'entitypath' attribute.");
            XAttribute size0Attribute = element.Attribute(GetXMLXName(nameOfAttribute));
            if (size0Attribute == null)
                throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing '" + nameOfAttribute + "' attribute.");
            int size0;
            // The size is parsed as a signed 32-bit integer; width="250" reaches
            // formEditorWidgetWidth as 250.
            if (!Int32.TryParse(size0Attribute.Value, out size0))
                throw new ArgumentException("Malformed '" + elementName + "' instruction: Invalid '" + nameOfAttribute + "' attribute '" + size0Attribute.Value + "'.");
            switch (elementName)
            {
                case "FormEditorWidgetHeight":
                    context.XDlg.formEditorWidgetHeight(widgetAttribute.Value, size0);
                    break;
                case "FormEditorWidgetWidth":
                    context.XDlg.formEditorWidgetWidth(widgetAttribute.Value, size0);
                    break;
            }
        }
    }
}
