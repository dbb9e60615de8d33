using System;
using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// An action of a menu, tool bar or ribbon: its text, icon, tooltips and state, and what the client
    /// sends to run it.
    /// </summary>
    public class NAction : NMenuItem
    {
        public enum ActionContextType
        {
            WIDGET_PATH,
            Toolbar,
            mergeLogicalcontrol,
            quickaccessmenubutton
        }

        public enum ActionType
        {
            Normal,
            Toggle
        }

        [JsonProperty("ActionType")]
        private ActionType actionType;

        public string Text { get; set; }

        public NIcon Icon { get; set; }

        public string Tooltip { get; set; }

        public string EnhancedTooltip { get; set; }

        public string AcceleratedTooltip { get; set; }

        /// <summary>
        /// "TEXT" for a plain tooltip, else an enhanced one.
        /// </summary>
        public string TooltipMode { get; set; }

        public string AcceleratorDescription { get; set; }

        public string HelpKey { get; set; }

        public string PreferredSize { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }

        public bool? IsSelected { get; set; }

        public bool AllowEnabledWhileParentDisabled { get; set; }

        public bool IsBlocking { get; set; }

        /// <summary>
        /// The context the action runs in, named as in ActionContextType, and the widget it runs on.
        /// </summary>
        public string Context { get; set; }

        public string ViewTag { get; set; }

        public string WidgetTag { get; set; }

        public string WidgetPathTag { get; set; }

        public ActionType GetActionType()
        {
            return actionType;
        }

        /// <summary>
        /// A copy of the action whose properties can be set without changing this one (the icon is
        /// shared until one is set).
        /// </summary>
        public NAction GetCopy()
        {
            return (NAction)MemberwiseClone();
        }

        public ActionContextType GetContextType()
        {
            return GetContextType(Context);
        }

        /// <summary>
        /// An unknown or missing context is WIDGET_PATH.
        /// </summary>
        public static ActionContextType GetContextType(string context)
        {
            ActionContextType value;
            return Enum.TryParse(context, out value) ? value : ActionContextType.WIDGET_PATH;
        }
    }
}
