using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace IxteTia.XFiles.XML
{
    /// <summary>
    /// Plays an XML X file: each element below the root is played by the statement of its X name,
    /// then its child elements, then the statement's onClose (a Dialog holds its Button, Option
    /// and State steps; a Select its Selection children). The XInfo element describes the file and
    /// is not played. A failing step is counted as an error and ends the file.
    /// </summary>
    public class XMLPlayer : X
    {
        /// <summary>
        /// The statement of each X name; a name without one is an error when played.
        /// </summary>
        private static readonly Dictionary<XMLX.Element, Type> statements = new Dictionary<XMLX.Element, Type>
        {
            { XMLX.Element.ACTION, typeof(XMLPlayerAction) },
            { XMLX.Element.BUTTON, typeof(XMLPlayerButton) },
            { XMLX.Element.COMMENT, typeof(XMLPlayerComment) },
            { XMLX.Element.DESKTOP, typeof(XMLPlayerDesktop) },
            { XMLX.Element.DIALOG, typeof(XMLPlayerDialog) },
            { XMLX.Element.FORMEDITORMOVEWIDGET, typeof(XMLPlayerFormEditorMoveWidget) },
            { XMLX.Element.FORMEDITORMOVETOCELL, typeof(XMLPlayerFormEditorMoveWidget) },
            { XMLX.Element.FORMEDITORRESIZEHEIGHT, typeof(XMLPlayerFormEditorResize) },
            { XMLX.Element.FORMEDITORRESIZEWIDTH, typeof(XMLPlayerFormEditorResize) },
            { XMLX.Element.FORMEDITORGRIDTABLEHEIGHT, typeof(XMLPlayerFormEditorResize) },
            { XMLX.Element.FORMEDITORGRIDTABLEWIDTH, typeof(XMLPlayerFormEditorResize) },
            { XMLX.Element.FORMEDITORSELECTWIDGET, typeof(XMLPlayerFormEditorSelect) },
            { XMLX.Element.FORMEDITORSELECTWIDGETS, typeof(XMLPlayerFormEditorSelect) },
            { XMLX.Element.FORMEDITORWIDGETHEIGHT, typeof(XMLPlayerFormEditorWidgetSize) },
            { XMLX.Element.FORMEDITORWIDGETWIDTH, typeof(XMLPlayerFormEditorWidgetSize) },
            { XMLX.Element.METHODEDITORCODE, typeof(XMLPlayerMethodEditorCode) },
            { XMLX.Element.MODELTREE, typeof(XMLPlayerModelTree) },
            { XMLX.Element.MODELTREECLEAR, typeof(XMLPlayerModelTree) },
            { XMLX.Element.MODELTREECOLLAPSE, typeof(XMLPlayerModelTree) },
            { XMLX.Element.MODELTREEEXPAND, typeof(XMLPlayerModelTree) },
            { XMLX.Element.MODELTREESELECT, typeof(XMLPlayerModelTree) },
            { XMLX.Element.OPTION, typeof(XMLPlayerOption) },
            { XMLX.Element.RUNTESTMETHOD, typeof(XMLPlayerRunTestMethod) },
            { XMLX.Element.SAVEIMAGE, typeof(XMLPlayerSaveImage) },
            { XMLX.Element.SAVEMODELTHUMBNAIL, typeof(XMLPlayerSaveModelThumbnail) },
            { XMLX.Element.SELECT, typeof(XMLPlayerSelect) },
            { XMLX.Element.HIDE, typeof(XMLPlayerSelect) },
            { XMLX.Element.SHOW, typeof(XMLPlayerSelect) },
            { XMLX.Element.SELECTION, typeof(XMLPlayerSelect) },
            { XMLX.Element.STATE, typeof(XMLPlayerState) },
            { XMLX.Element.TAB, typeof(XMLPlayerTab) },
            { XMLX.Element.TOOLBARCONTEXT, typeof(XMLPlayerToolbarContext) }
        };

        private readonly XDocument document;

        /// <summary>
        /// Reads the file. Its root's 'reset' attribute (default true) tells whether the session is
        /// reset before the file is played; a file that does not reset plays on in an app.
        /// </summary>
        public XMLPlayer(string filePath)
        {
            document = XDocument.Load(filePath);
            XAttribute reset = document.Root.Attribute(XName.Get("reset", XMLX.XMLXNameSpace));
            Reset = reset == null || !reset.Value.ToLowerInvariant().Equals("false");
        }

        public bool Reset { get; private set; }

        public override void Run()
        {
            XMLPlayerContext context = new XMLPlayerContext();
            context.TestClass = XInfo.TestClass;
            context.Name = XInfo.Name;
            XElement info = document.Root.Element(XName.Get(XMLX.Element.XINFO.GetName(), XMLX.XMLXNameSpace));
            if (info != null)
            {
                ReadInfo(info);
            }
            Play(document.Root, context);
        }

        /// <summary>
        /// The XInfo element gives the file's test category and type, in lower case.
        /// </summary>
        private void ReadInfo(XElement info)
        {
            XAttribute category = info.Attribute(XName.Get("category", XMLX.XMLXNameSpace));
            if (category != null)
            {
                XInfo.TestCategory = (XInfo.XTestCategory)Enum.Parse(typeof(XInfo.XTestCategory), category.Value, true);
            }
            XAttribute type = info.Attribute(XName.Get("type", XMLX.XMLXNameSpace));
            if (type != null)
            {
                XInfo.TestType = (XInfo.LibraryTestType)Enum.Parse(typeof(XInfo.LibraryTestType), type.Value, true);
            }
        }

        private void Play(XElement parent, XMLPlayerContext context)
        {
            foreach (XElement element in parent.Elements())
            {
                if (context.Stop)
                {
                    return;
                }
                if (element.Name.LocalName == XMLX.Element.XINFO.GetName())
                {
                    continue;
                }
                try
                {
                    XMLPlayerStatement statement = GetStatement(element);
                    statement.run(element, context);
                    // A comment's or code's child elements are its text, not steps.
                    if (!(statement is XMLPlayerComment || statement is XMLPlayerMethodEditorCode))
                    {
                        Play(element, context);
                    }
                    if (!context.Stop)
                    {
                        statement.onClose(element, context);
                    }
                }
                catch (Exception e)
                {
                    AddError(e);
                    context.Stop = true;
                }
            }
        }

        /// <summary>
        /// A new statement for the element, by its X name.
        /// </summary>
        internal XMLPlayerStatement GetStatement(XElement element)
        {
            XMLX.Element name = XMLX.GetElement(element.Name.LocalName);
            Type type;
            if (!statements.TryGetValue(name, out type))
            {
                throw new NotSupportedException("No support implemented for XML X-file instruction '" + element.Name.LocalName + "'.");
            }
            XMLPlayerStatement statement = (XMLPlayerStatement)Activator.CreateInstance(type, true);
            statement.x = this;
            return statement;
        }
    }
}
