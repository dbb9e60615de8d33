/*
 * Carries out one 'SaveImage' x-file statement by reading its attributes and calling the image
 * routine for the chosen type. The optional 'type' defaults to graphics and 'filename' is
 * required. The 'modelthumbnail' choice applies only to graphics images, and only until XInfo
 * reports a thumbnail as saved. Graphics images also read size, graphics-only, zoom and insert
 * options, and a saved thumbnail is recorded on XInfo so later statements skip it.
 */
using System;
using System.Xml.Linq;
using Util;

namespace IxteTia.XFiles.XML
{
    /// 'SaveImage' player statement.
    class XMLPlayerSaveImage : XMLPlayerStatement
    {
        // implements custom enums
        public enum DocImageSize { SMALL, MEDIUM, LARGE }
        private enum Type { DESKTOP, DIALOG, GRAPHICS, SETTINGS }

        private static Type DEFAULT_TYPE = Type.GRAPHICS;

        /// <see cref="XMLPlayerStatement.run(XElement, XMLPlayerContext)"/>
        public override void run(XElement element, XMLPlayerContext context)
        {
            // Optional 'type' attribute
            Type type = DEFAULT_TYPE;
            XAttribute typeAttribute = element.Attribute(GetXMLXName("type"));
            if (typeAttribute != null)
            {
                try
                {
                    // Parsing ignores case, so 'Dialog' and 'dialog' both give DIALOG. A numeric
                    // string also parses, and one outside the four members falls to the default
                    // branch below.
                    type = (Type) System.Enum.Parse(typeof(Type), typeAttribute.Value, true);
                }
                catch (ArgumentException)
                {
                    // Concatenating the XAttribute inserts its name="value" form, not just the
                    // value.
                    throw new ArgumentException("Invalid 'SaveImage' instruction: Invalid value of 'type' attribute in XML X-file: '" +
                        typeAttribute + "'; default value: " + DEFAULT_TYPE.ToString().ToLowerInvariant() + ").");
                }
            }
            
            // Required 'filename' attribute
            XAttribute filenameAttribute = element.Attribute(GetXMLXName("filename"));
            if (filenameAttribute == null || filenameAttribute.Value.Length == 0)
            {
                throw new ArgumentException("Invalid 'SaveImage' instruction: Required 'filename' attribute missing.");
            }
            String filename = filenameAttribute.Value;

            // Optional 'modelthumbnail' attribute            
            bool saveModelImage = false;
            bool isOnlyModelImage = false;
            XAttribute modelthumbnailAttribute = element.Attribute(GetXMLXName("modelthumbnail"));
            String modelthumbnailValue = modelthumbnailAttribute != null ? modelthumbnailAttribute.Value.ToLowerInvariant() : "false";
            // Both thumbnail flags stay false for non-graphics types and once
            // IsModelThumbnailSaved is true. 'only' sets both flags, while 'true' sets
            // saveModelImage alone.
            if (type == Type.GRAPHICS && !x.XInfo.IsModelThumbnailSaved)
            {
                isOnlyModelImage = modelthumbnailValue.Equals("only");
                saveModelImage = isOnlyModelImage || modelthumbnailValue.Equals("true");
            }

            switch (type)
            {
                case Type.DESKTOP:
                    x.docImage(filenameAttribute.Value);
                    return;
                case Type.DIALOG:
                    if (context.XDlg == null)
                    {
                        throw new ArgumentException("Invalid 'SaveImage' instruction of type 'dialog': No dialog context.");
                    }
                    context.XDlg.docImage(filenameAttribute.Value);
                    return;
                case Type.GRAPHICS:
                    //graphics specific attributes
                    XAttribute sizeAttribute = element.Attribute(GetXMLXName("size"));
                    DocImageSize docImageSize;
                    try
                    {
                        // A missing 'size' attribute throws on .Value, and this catch turns that
                        // into the same ArgumentException, so graphics images need a size.
                        docImageSize = (DocImageSize)System.Enum.Parse(typeof(DocImageSize), sizeAttribute.Value, true);
                    }
                    catch (Exception)
                    {
                        throw new ArgumentException("Invalid 'SaveImage' instruction: Invalid value of 'size' attribute in XML X-file: '" +
                            sizeAttribute + "'.");
                    }
                    XAttribute graphicsonlyAttribute = element.Attribute(GetXMLXName("graphicsonly"));
                    Boolean graphicsOnly = graphicsonlyAttribute != null ? graphicsonlyAttribute.Value.ToLowerInvariant().Equals("true") : false;
                    XAttribute zoomExtentsTagAttribute = element.Attribute(GetXMLXName("zoomextents"));
                    // Without 'zoomextents', zooming follows whether a thumbnail is being saved.
                    Boolean zoomExtents = zoomExtentsTagAttribute != null ? zoomExtentsTagAttribute.Value.ToLowerInvariant().Equals("true") : saveModelImage;
                    XAttribute insertAttribute = element.Attribute(GetXMLXName("insert"));
                    // Insertion is on by default, off for 'false', and always off in
                    // thumbnail-only mode.
                    bool insert = !isOnlyModelImage && (insertAttribute == null || !insertAttribute.Value.ToLowerInvariant().Equals("false"));
                    // The lower-cased attribute text is passed on even when the flags above were
                    // suppressed.
                    x.docMainAxisImage(filename, docImageSize.ToString().ToLowerInvariant(), graphicsOnly, modelthumbnailValue, insert, zoomExtents, isOnlyModelImage);
                    if (saveModelImage)
                    {
                        // Set only after the call returns, so a failing call leaves a later
                        // statement free to save the thumbnail.
                        x.getXInfo().IsModelThumbnailSaved = true;
                    }
                    return;
                case Type.SETTINGS:
                    x.docFeatureViewImage(filename);
                    return;
                default:
                    throw new Exception("No 'SaveImage' support implemented for image type '" + typeAttribute + "'.");
            }
        }
    }
}
