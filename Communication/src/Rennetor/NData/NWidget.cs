using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A widget of the server's GUI as the client builds it: its tags, state, look and layout. The
    /// JSON names the widget's class in "Type".
    /// </summary>
    [JsonConverter(typeof(NDataConverter))]
    public class NWidget
    {
        public string Tag { get; set; }

        public string PathTag { get; set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// The style resource the widget takes its look from.
        /// </summary>
        public string StyleTag { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }

        public bool IsCollapsed { get; set; }

        public bool IsEditorEnabled { get; set; }

        public bool IsEditorVisible { get; set; }

        public bool HasContextMenu { get; set; }

        public bool HasFocusListeners { get; set; }

        /// <summary>
        /// Which of a widget's check and select marks show, as bit flags.
        /// </summary>
        public int ShowCheckSelect { get; set; }

        public NColor Background { get; set; }

        public NColor Foreground { get; set; }

        public NFont Font { get; set; }

        public NLayoutInfo LayoutInfo { get; set; }

        /// <summary>
        /// The place of a widget in a form with fixed positions; null in a grid.
        /// </summary>
        public NFixedLayoutInfo FixedLayoutInfo { get; set; }

        /// <summary>
        /// The key codes the server listens to on the widget, and those of them that the widget
        /// consumes.
        /// </summary>
        public int[] Keys { get; set; }

        public int[] ConsumedKeys { get; set; }

        /// <summary>
        /// The mouse events the server listens to on the widget.
        /// </summary>
        public List<string> MouseEvents { get; set; }
    }
}
