using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// The changes of one main window of the client, in the order the client applies them: views,
    /// widgets, ribbon, dialogs, progress, size, and what else the server asks of the window.
    /// Lists the server leaves out are empty; a width or height left out is -1 (no size).
    /// </summary>
    public class NMainWindow
    {
        public string Tag { get; set; }

        /// <summary>
        /// The tag of the model the window shows.
        /// </summary>
        public string ModelTag { get; set; }

        public string WindowType { get; set; }

        public bool SecondaryWindow { get; set; }

        public bool CloseDesktop { get; set; }

        public List<NView> Views { get; set; } = new List<NView>();

        public List<NWidgetChange> WidgetChanges { get; set; } = new List<NWidgetChange>();

        public List<NWidgetBinaryData> WidgetBinaryData { get; set; } = new List<NWidgetBinaryData>();

        public NWidgetAdded WidgetAdded { get; set; }

        public NSectionAdded SectionAdded { get; set; }

        public List<NPerspective> Perspectives { get; set; } = new List<NPerspective>();

        public NRibbon Ribbon { get; set; }

        public NStatusBar StatusBar { get; set; }

        public NProgressInfo Progress { get; set; }

        public NDialogContent DialogContent { get; set; }

        public NHelpInfo HelpInfo { get; set; }

        public NRunAction RunAction { get; set; }

        public CommandAnswerForm CadAddinData { get; set; }

        public bool Maximize { get; set; }

        public double Width { get; set; } = -1;

        public double Height { get; set; } = -1;

        public bool ExactSize { get; set; }

        public bool NewModel { get; set; }

        /// <summary>
        /// The kind of secondary window to open, if any.
        /// </summary>
        public string NewWindowType { get; set; }

        /// <summary>
        /// Set when the server asks the client to move to a new back end.
        /// </summary>
        public NDisconnectInfo DisconnectInfo { get; set; }
    }
}
