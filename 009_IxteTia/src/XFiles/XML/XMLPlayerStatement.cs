using System;
using System.Linq;
using System.Xml.Linq;
using RallaVik;

namespace IxteTia.XFiles.XML
{
    /// <summary>
    /// One step of an XML X file: the player makes one per element, by the element's X name, and
    /// runs it; onClose runs after the element's child elements have been played.
    /// </summary>
    public abstract class XMLPlayerStatement
    {
        /// <summary>
        /// The X that plays the file; set by XMLPlayer before run.
        /// </summary>
        internal X x;

        public abstract void run(XElement element, XMLPlayerContext context);

        public virtual void onClose(XElement element, XMLPlayerContext context)
        {
        }

        /// <summary>
        /// The element or attribute name in the X-file namespace (XMLX.XMLXNameSpace).
        /// </summary>
        protected static XName GetXMLXName(string name)
        {
            return XName.Get(name, XMLX.XMLXNameSpace);
        }

        /// <summary>
        /// True when the element's 'locale' attribute lists the locales it is written for
        /// ("en_US ja_JP") and the desktop's locale is not one of them.
        /// </summary>
        protected static bool LocaleSkip(XElement element)
        {
            XAttribute locales = element.Attribute(GetXMLXName("locale"));
            return locales != null && !locales.Value.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries).Contains(FlLocale.getLocale());
        }
    }
}
