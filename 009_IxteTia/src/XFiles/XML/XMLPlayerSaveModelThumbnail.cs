/*
 * Runs the 'SaveModelThumbnail' statement by calling saveModelImage on x; the element and context
 * are not read.
 */
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
    /// 'SaveModelThumbnail' player statement.
    class XMLPlayerSaveModelThumbnail : XMLPlayerStatement
    {
        /// <see cref="XMLPlayerStatement#run(XElement, XMLPlayerContext)"/>
        public override void run(XElement element, XMLPlayerContext context)
        {
            x.saveModelImage();
        }
    }
}
