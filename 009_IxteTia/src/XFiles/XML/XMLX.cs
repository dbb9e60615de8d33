/*
 * Maps x-file XML element tags to the Element enum and back. GetElement turns a tag into an
 * Element by matching member names without regard to case. GetName reads the TypeName attribute of
 * a member through reflection to get the tag spelling back. Because each member name here is its
 * TypeName in upper case, a tag parsed by GetElement and read back by GetName comes out in the
 * TypeName spelling.
 */
using System;
using System.Reflection;

namespace IxteTia.XFiles.XML
{
    //Do not use reserved words for XML tags
    public static class XMLX
    {
        /// <summary>
        /// A public static field, so every reader shares one value and any code can reassign it.
        /// </summary>
        public static String XMLXNameSpace = "";

        /// <summary>
        /// Example round trip: GetElement("formeditormovetocell") gives FORMEDITORMOVETOCELL, and
        /// GetName on that gives "FormEditorMoveToCell". A new tag needs both a member and a
        /// TypeName attribute, or GetName fails for it.
        /// </summary>
        public enum Element
        {
            //DO NOT DELETE "UNDEFINED"!

            [TypeName("Action")]
            ACTION,

            [TypeName("AutoAnswer")]
            AUTOANSWER,

            [TypeName("Button")]
            BUTTON,
   
            [TypeName("CadClose")]
            CADCLOSE,

            [TypeName("Choice")]
            CHOICE,

            [TypeName("Comment")]
            COMMENT,

            [TypeName("Desktop")]
            DESKTOP,

            [TypeName("Dialog")]
            DIALOG,

            [TypeName("DisplayTableColumn")]
            DISPLAYTABLECOLUMN,

            [TypeName("DocSkip")]
            DOCSKIP,

            [TypeName("Editor")]
            EDITOR,

            [TypeName("FileChooser")]
            FILECHOOSER,

            [TypeName("FormEditorAltClick")]
            FORMEDITORALTCLICK,

            [TypeName("FormEditorClearGridSelection")]
            FORMEDITORCLEARGRIDSELECTION,

            [TypeName("FormEditorClearKeepColSelection")]
            FORMEDITORCLEARKEEPCOLSELECTION,

            [TypeName("FormEditorClearKeepRowSelection")]
            FORMEDITORCLEARKEEPROWSELECTION,

            [TypeName("FormEditorFixedColumnWidth")]
            FORMEDITORFIXEDCOLUMNWIDTH,

            [TypeName("FormEditorFixedRowHeight")]
            FORMEDITORFIXEDROWHEIGHT,

            [TypeName("FormEditorGridTableHeight")]
            FORMEDITORGRIDTABLEHEIGHT,

            [TypeName("FormEditorGridTableWidth")]
            FORMEDITORGRIDTABLEWIDTH,

            [TypeName("FormEditorHorizontalMargin")]
            FORMEDITORHORIZONTALMARGIN,

            [TypeName("FormEditorMoveToCell")]
            FORMEDITORMOVETOCELL,

            [TypeName("FormEditorMoveWidget")]
            FORMEDITORMOVEWIDGET,

            [TypeName("FormEditorResizeHeight")]
            FORMEDITORRESIZEHEIGHT,

            [TypeName("FormEditorResizeWidth")]
            FORMEDITORRESIZEWIDTH,

            [TypeName("FormEditorSelectGridCells")]
            FORMEDITORSELECTGRIDCELLS,

            [TypeName("FormEditorSelectGridColumn")]
            FORMEDITORSELECTGRIDCOLUMN,

            [TypeName("FormEditorSelectGridColumnAdd")]
            FORMEDITORSELECTGRIDCOLUMNADD,

            [TypeName("FormEditorSelectGridColumnRemove")]
            FORMEDITORSELECTGRIDCOLUMNREMOVE,

            [TypeName("FormEditorSelectGridRow")]
            FORMEDITORSELECTGRIDROW,

            [TypeName("FormEditorSelectGridRowAdd")]
            FORMEDITORSELECTGRIDROWADD,

            [TypeName("FormEditorSelectGridRowRemove")]
            FORMEDITORSELECTGRIDROWREMOVE,

            [TypeName("FormEditorSelectGridTable")]
            FORMEDITORSELECTGRIDTABLE,

            [TypeName("FormEditorSelectWidget")]
            FORMEDITORSELECTWIDGET,

            [TypeName("FormEditorSelectWidgets")]
            FORMEDITORSELECTWIDGETS,

            [TypeName("FormEditorVerticalMargin")]
            FORMEDITORVERTICALMARGIN,

            [TypeName("FormEditorWidgetHeight")]
            FORMEDITORWIDGETHEIGHT,

            [TypeName("FormEditorWidgetWidth")]
            FORMEDITORWIDGETWIDTH,

            [TypeName("FormSectionCollapse")]
            FORMSECTIONCOLLAPSE,

            [TypeName("FormSectionExpand")]
            FORMSECTIONEXPAND,

            [TypeName("Hide")]
            HIDE,

            [TypeName("MethodEditorCode")]
            METHODEDITORCODE,

            [TypeName("ModelTree")]
            MODELTREE,

            [TypeName("ModelTreeClear")]
            MODELTREECLEAR,

            [TypeName("ModelTreeCollapse")]
            MODELTREECOLLAPSE,

            [TypeName("ModelTreeExpand")]
            MODELTREEEXPAND,

            [TypeName("ModelTreeSelect")]
            MODELTREESELECT,

            [TypeName("OpenModel")]
            OPENMODEL,

            [TypeName("Option")]
            OPTION,

            [TypeName("RunTestMethod")]
            RUNTESTMETHOD,

            [TypeName("SaveImage")]
            SAVEIMAGE,

            [TypeName("SaveModelFile")]
            SAVEMODELFILE,

            [TypeName("SaveModelHistory")]
            SAVEMODELHISTORY,

            [TypeName("SaveModelThumbnail")]
            SAVEMODELTHUMBNAIL,

            [TypeName("Select")]
            SELECT,

            [TypeName("Selection")]
            SELECTION,

            [TypeName("Show")]
            SHOW,

            [TypeName("Skip")]
            SKIP,

            [TypeName("State")]
            STATE,

            [TypeName("Stop")]
            STOP,

            [TypeName("Tab")]
            TAB,

            [TypeName("Table")]
            TABLE,

            [TypeName("TableCellSetValue")]
            TABLECELLSETVALUE,

            [TypeName("TableColumn")]
            TABLECOLUMN,

            [TypeName("TableRow")]
            TABLEROW,

            [TypeName("Text")]
            TEXT,

            [TypeName("ToolbarContext")]
            TOOLBARCONTEXT,

            [TypeName("Tree")]
            TREE,

            [TypeName("TreeClear")]
            TREECLEAR,

            [TypeName("TreeCollapse")]
            TREECOLLAPSE,

            [TypeName("TreeDelete")]
            TREEDELETE,

            [TypeName("TreeExpand")]
            TREEEXPAND,

            [TypeName("TreeSelect")]
            TREESELECT,

            [TypeName("XFile")]
            XFILE,

            [TypeName("XInfo")]
            XINFO,

            [TypeName("Undefined")]
            UNDEFINED
	    }

        /// Returns the named element.
        public static Element GetElement(String name)
        {
            // Matches member names, not TypeName text, ignoring case. An unknown name throws
            // ArgumentException and a null name throws ArgumentNullException. A numeric string
            // also parses, even one matching no member.
            return (Element)Enum.Parse(typeof(Element), name, true);
        }

        public static String GetName(this Element elem)
        {
            // Extension method, so it can be called as elem.GetName(). Each call repeats the
            // reflection lookup with no caching. Every member shown carries a TypeName, so the
            // cast has an attribute to read.
            return ((TypeName)Attribute.GetCustomAttribute(ForValue(elem), typeof(TypeName))).Name;
        }

        private static MemberInfo ForValue(Element elem)
        {
            // Enum.GetName gives the member's identifier, e.g. SAVEIMAGE gives "SAVEIMAGE", and
            // GetField returns the public static field declaring that member, which is where the
            // attribute sits. A value matching no member makes GetName return null, and GetField
            // then throws.
            return typeof(Element).GetField(Enum.GetName(typeof(Element), elem));
        }
    }
}
