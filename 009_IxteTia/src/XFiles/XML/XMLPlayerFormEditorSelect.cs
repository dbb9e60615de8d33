/*
 * Replays form-editor selection instructions, with each element name handled entirely inside its
 * own case. FormEditorSelectWidget passes one widget path plus two required boolean flags,
 * 'select' and 'clear', to the dialog; FormEditorSelectWidgets passes a comma-separated list of
 * paths as an array.
 */
using System;
using System.Xml.Linq;


namespace IxteTia.XFiles.XML
{
    class XMLPlayerFormEditorSelect : XMLPlayerStatement
    {
        override public void run(XElement element, XMLPlayerContext context)
        {
            String elementName = element.Name.LocalName;
            // Any other element name matches neither case, so run returns without reading
            // attributes or calling the dialog.
            switch (elementName)
            {
                case "FormEditorSelectWidget":
                    XAttribute widgetAttribute = element.Attribute(GetXMLXName("entitypath"));
                    if (widgetAttribute == null)
                        throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing 'entitypath' attribute.");
                    XAttribute selectAttribute = element.Attribute(GetXMLXName("select"));
                    if (selectAttribute == null)
                        throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing 'select' attribute.");
                    bool toSelect;
                    // Boolean.TryParse accepts only 'true' or 'false', in any letter case and with
                    // surrounding whitespace; '1', 'yes' or an empty value throw.
                    if (!Boolean.TryParse(selectAttribute.Value, out toSelect))
                        throw new ArgumentException("Malformed '" + elementName + "' instruction: Invalid 'select' attribute '" + selectAttribute.Value + "'.");
                    XAttribute clearAttribute = element.Attribute(GetXMLXName("clear"));
                    if (clearAttribute == null)
                        throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing 'clear' attribute.");
                    bool toClear;
                    if (!Boolean.TryParse(clearAttribute.Value, out toClear))
                        throw new ArgumentException("Malformed '" + elementName + "' instruction: Invalid 'clear' attribute '" + clearAttribute.Value + "'.");
                    context.XDlg.formEditorSelectWidget(widgetAttribute.Value, toSelect, toClear);
                    break;
                case "FormEditorSelectWidgets":
                    XAttribute widgetsAttribute = element.Attribute(GetXMLXName("entitypaths"));
                    if (widgetsAttribute == null)
                        throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing 'entitypaths' attribute.");
                    // The split keeps empty and untrimmed pieces: entitypaths="a,b" yields two
                    // paths, "a, b" yields "a" and " b", and "a,,b" yields three entries with an
                    // empty one in the middle.
                    context.XDlg.formEditorSelectWidgets(widgetsAttribute.Value.Split(new Char[] { ',' }));
                    break;
            }
        }
    }
}
