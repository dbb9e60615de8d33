/*
 * Runs the 'ToolbarContext' statement: reads the required 'tag' attribute and passes its value to
 * setToolbarContext on x.
 */
using System;
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
    /// 'ToolbarContext' player statement.
    class XMLPlayerToolbarContext : XMLPlayerStatement
    {
        /// <see cref="XMLPlayerStatement#run(XElement, XMLPlayerContext)"/>
        public override void run(XElement element, XMLPlayerContext context)
        {
            XAttribute tagAttribute = element.Attribute(GetXMLXName("tag"));
            // A missing or empty tag throws ArgumentException before x is called.
            if (tagAttribute == null || tagAttribute.Value.Length == 0)
            {
                throw new ArgumentException("Invalid 'ToolbarContext' instruction: Missing required 'tag' attribute.");
            }
            x.setToolbarContext(tagAttribute.Value);
        }
    }
}
