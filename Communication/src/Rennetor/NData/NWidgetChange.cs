using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// One change the server makes to a widget or view of the client's GUI: what changed, on
    /// which widget (its path tag, its view and the view's container), and the new value in the
    /// field that fits it.
    /// </summary>
    public class NWidgetChange
    {
        public enum ChangeType
        {
            APPLICATION_PERSPECTIVE, KILLED_CARD_STACK, MAIN_MACHINE_SCREEN_SIZE, MODIFIED_CARD_STACK, NEW_CARD_STACK, REMOVED_CARD_STACK,
            SHOW_EDITOR_MESSAGE, activate, addColumns, addRow, addText, add_special_state,
            background_changed, background_image_changed, changeView, change_container, client_command_code, closeVolatileViews,
            cookieAction, cycle_tab_focus_backward, cycle_tab_focus_forward, desktop_icon_changed, encloseText, fullwindow_perspective,
            getwidget, hidden_card_changed, hide, hide_view, icon_changed, insertText,
            insertTextAlways, insertTextAndReturn, killed, lineWrap, maxChars, menu,
            modified, navigateBack, navigateForward, navigateToUrl, openView, postAction,
            removeErrors, removeRow, removeWarnings, remove_special_state, removed, requestinput,
            resetDesktop, revertFactorySettings, scrollToEnd, scrollToRow, select_tabpane_tab, setFocus,
            setHtml, setHtmlFile, setLogMessages, setRow, setSelectableValues, setSelection,
            setTableContent, setTextAlignment, setTreeSelection, setUrl, set_containing_checkbox_text, set_editable_state,
            set_enable_state, set_export_items, set_font, set_foreground, set_recorded_command, set_title,
            set_value, set_visible, settoolitems, show, sliderSetMax, sliderSetMin,
            sortbyindex, stackViews, text_changed, tileHorizontal, tileVertical, title_changed,
            toolbarcontextchanged, tooltip, updateCodeEditor, visibility
        }

        public enum WidgetType
        {
            DOCUMENTATION_T, button, canvas_3d, card, card_pack, card_stack,
            checkbox, checkbox_tree_item, color, combo, formproperty, formview,
            label, list, progress_bar, qualitybarchart, radio_group, section,
            singlecard, tab, table, table_cell, text_area, text_element,
            text_field, toggle_button, top_level, tree, view
        }

        [JsonProperty("ChangeType")]
        private ChangeType changeType;

        [JsonProperty("WidgetType")]
        private WidgetType widgetType;

        [JsonProperty("Value")]
        private string value;

        [JsonProperty("TargetGUI")]
        private bool targetGUI = true;

        public string Tag { get; set; }

        public string PathTag { get; set; }

        /// <summary>
        /// The path tag of the form a section belongs to.
        /// </summary>
        public string FormPathTag { get; set; }

        public string ViewTag { get; set; }

        public string ViewContainer { get; set; }

        public List<string> ValueArray { get; set; }

        public List<string> DescriptionArray { get; set; }

        public int ValueInt { get; set; }

        public int[] ValueIntArray { get; set; }

        public string[][] ValueMatrix { get; set; }

        public NColor ValueColor { get; set; }

        public NFont ValueFont { get; set; }

        public NIcon ValueIcon { get; set; }

        public NListBoxDelta ListBoxChange { get; set; }

        public NMenu Toolbar { get; set; }

        public NWidget Tab { get; set; }

        public NWidgetAdded AddedCard { get; set; }

        public NPerspective Perspective { get; set; }

        /// <summary>
        /// The form editor's state, of a formproperty change.
        /// </summary>
        public NFormProperty FormProperty { get; set; }

        /// <summary>
        /// The tree's added, removed and moved items.
        /// </summary>
        public List<NTreeItem> TreeChange { get; set; }

        /// <summary>
        /// A table's content, as rows of cell values.
        /// </summary>
        public string[][] TableDeltas { get; set; }

        public object MethodEditor { get; set; }

        /// <summary>
        /// Names the binary data (sent apart, in the main window's WidgetBinaryData) that holds the
        /// change's bulk value; the client puts the decoded value in SourceWidgetBinaryData.
        /// </summary>
        public NWidgetBinaryData WidgetBinaryData { get; set; }

        [JsonIgnore]
        public object SourceWidgetBinaryData { get; set; }

        public ChangeType GetChangeType()
        {
            return changeType;
        }

        public WidgetType GetWidgetType()
        {
            return widgetType;
        }

        public string GetValue()
        {
            return value;
        }

        /// <summary>
        /// Whether the change is for the client's GUI, as it is unless the server says it is only
        /// for a CAD host's.
        /// </summary>
        public bool IsTargetGUI()
        {
            return targetGUI;
        }
    }
}
