/*
 * Replays a form-editor resize instruction that carries a single integer, handling four element
 * names in one class. The element's local name picks the attribute to read ('delta' for the two
 * Resize forms, 'height' or 'width' for the grid-table forms) and later picks the dialog method
 * that receives the value, so the two switches must stay in step.
 */
using System;
using System.Xml.Linq;


namespace IxteTia.XFiles.XML
{
    class XMLPlayerFormEditorResize : XMLPlayerStatement
    {
        override public void run(XElement element, XMLPlayerContext context)
        {
            String elementName = element.Name.LocalName;
            String nameOfAttribute = null;
            switch (elementName)
            {
                case "FormEditorResizeHeight":
                case "FormEditorResizeWidth":
                    nameOfAttribute = "delta";
                    break;
                // Grid-table instructions name the attribute after the dimension rather than
                // 'delta'; the parsed value is still held in the variable called delta.
                case "FormEditorGridTableHeight":
                    nameOfAttribute = "height";
                    break;
                case "FormEditorGridTableWidth":
                    nameOfAttribute = "width";
                    break;
            }
            XAttribute deltaAttribute = element.Attribute(GetXMLXName(nameOfAttribute));
            if (deltaAttribute == null)
                throw new ArgumentException("Invalid '" + elementName + "' instruction: Missing '" + nameOfAttribute + "' attribute.");
            int delta;
            // For example delta="-20" parses to -20 and is handed on unchanged; an empty or
            // non-numeric value throws.
            if (!Int32.TryParse(deltaAttribute.Value, out delta))
                throw new ArgumentException("Malformed '" + elementName + "' instruction: Invalid '" + nameOfAttribute + "' attribute '" + deltaAttribute.Value + "'.");
            switch (elementName)
            {
                case "FormEditorResizeHeight":
                    context.XDlg.formEditorResizeHeight(delta);
                    break;
                case "FormEditorResizeWidth":
                    context.XDlg.formEditorResizeWidth(delta);
                    break;
                case "FormEditorGridTableHeight":
                    context.XDlg.formEditorGridTableHeight(delta);
                    break;
                case "FormEditorGridTableWidth":
                    context.XDlg.formEditorGridTableWidth(delta);
                    break;
            }
        }
    }
}
