/*
 * Replays a form-editor move instruction from an XML X-file against the dialog held in the player
 * context. One statement class serves two element names: FormEditorMoveWidget reads integer 'left'
 * and 'top', and FormEditorMoveToCell reads integer 'row' and 'column'. The element's local name
 * is examined twice, first to choose which attribute pair to read and then to choose which dialog
 * call receives the parsed values, so both switches must list the same names.
 */
using System;
using System.Xml.Linq;


namespace IxteTia.XFiles.XML
{
    class XMLPlayerFormEditorMoveWidget : XMLPlayerStatement
    {
        override public void run(XElement element, XMLPlayerContext context)
        {
            String elementName = element.Name.LocalName;
            String nameOfAttribute0 = null;
            String nameOfAttribute1 = null;
            switch (elementName)
            {
                case "FormEditorMoveWidget":
                    nameOfAttribute0 = "left";
                    nameOfAttribute1 = "top";
                    break;
                case "FormEditorMoveToCell":
                    nameOfAttribute0 = "row";
                    nameOfAttribute1 = "column";
                    break;
            }
            // The widget path is checked before either coordinate, so an element missing several
            // attributes reports 'entitypath' first.
            XAttribute widgetAttribute = element.Attribute(GetXMLXName("entitypath"));
            if (widgetAttribute == null)
                throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing 'entitypath' attribute.");
            XAttribute toPos0Attribute = element.Attribute(GetXMLXName(nameOfAttribute0));
            if (toPos0Attribute == null)
                throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing '" + nameOfAttribute0 + "' attribute.");
            int toPos0;
            // Int32.TryParse accepts a sign and surrounding whitespace but rejects fractions and
            // values outside the 32-bit range, so left="-10" passes while top="1.5" throws.
            if (!Int32.TryParse(toPos0Attribute.Value, out toPos0))
                throw new ArgumentException("Malformed '" + elementName + "' instruction: Invalid '" + nameOfAttribute0 + "' attribute '" + toPos0Attribute.Value + "'.");
            XAttribute toPos1Attribute = element.Attribute(GetXMLXName(nameOfAttribute1));
            if (toPos1Attribute == null)
                throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing '" + nameOfAttribute1 + "' attribute.");
            int toPos1;
            if (!Int32.TryParse(toPos1Attribute.Value, out toPos1))
                throw new ArgumentException("Malformed '" + elementName + "' instruction: Invalid '" + nameOfAttribute1 + "' attribute '" + toPos1Attribute.Value + "'.");
            switch (elementName)
            {
                case "FormEditorMoveWidget":
                    context.XDlg.formEditorMoveWidget(widgetAttribute.Value, toPos0, toPos1);
                    break;
                case "FormEditorMoveToCell":
                    context.XDlg.formEditorMoveToCell(widgetAttribute.Value, toPos0, toPos1);
                    break;
            }
        }
    }
}
