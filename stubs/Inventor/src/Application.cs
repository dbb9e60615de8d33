// Stand-in for the Inventor API: the application, its events, ribbons and buttons, progress
// bar and add-ins. No window is shown; buttons are clicked through Execute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    public class Application
    {
        private Document activeDocument;

        public Application()
        {
            LanguageCode = "en-US";
            Documents = new Documents(this);
            ApplicationEvents = new ApplicationEvents();
            FileUIEvents = new FileUIEvents();
            UserInterfaceManager = new UserInterfaceManager();
            CommandManager = new CommandManager();
            ApplicationAddIns = new ApplicationAddIns(this);
        }

        public string LanguageCode { get; set; }
        /// <summary>
        /// Always 0 in this stub, where Inventor gives the main window's handle, so anything
        /// parented to this handle gets no owner window.
        /// </summary>
        public int MainFrameHWND { get { return 0; } }
        public Documents Documents { get; private set; }
        public ApplicationEvents ApplicationEvents { get; private set; }
        public FileUIEvents FileUIEvents { get; private set; }
        public UserInterfaceManager UserInterfaceManager { get; private set; }
        public CommandManager CommandManager { get; private set; }
        public ApplicationAddIns ApplicationAddIns { get; private set; }
        public bool HasQuit { get; private set; }

        /// <summary>The last progress bar made (the host shows it in its status bar).</summary>
        public ProgressBar LastProgressBar { get; private set; }

        public Document ActiveDocument
        {
            get { return activeDocument; }
            internal set
            {
                activeDocument = value;
                if (value != null) ApplicationEvents.FireActivate(value);
            }
        }

        /// <summary>The active document's view; none without a document.</summary>
        public View ActiveView { get { return activeDocument == null ? null : activeDocument.View; } }

        /// <summary>
        /// displayInStatusBar and allowCancel are ignored here. The bar never shows and never
        /// offers a cancel, unlike Inventor, which honours both.
        /// </summary>
        public ProgressBar CreateProgressBar(bool displayInStatusBar, int numberOfSteps, string title, bool allowCancel = false)
        {
            LastProgressBar = new ProgressBar(numberOfSteps, title);
            return LastProgressBar;
        }

        /// <summary>Deactivates the add-ins and closes the documents without saving.</summary>
        public void Quit()
        {
            foreach (ApplicationAddIn addIn in ApplicationAddIns) if (addIn.Activated) addIn.Deactivate();
            foreach (Document doc in Documents) doc.Close(true);
            HasQuit = true;
        }
    }

    public delegate void ApplicationEventsSink_OnOpenDocumentEventHandler(Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnNewDocumentEventHandler(Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnSaveDocumentEventHandler(Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnCloseDocumentEventHandler(Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
    public delegate void ApplicationEventsSink_OnActivateDocumentEventHandler(Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

    /// <summary>The document events; the documents fire them as the host does.</summary>
    public class ApplicationEvents
    {
        public event ApplicationEventsSink_OnOpenDocumentEventHandler OnOpenDocument;
        public event ApplicationEventsSink_OnNewDocumentEventHandler OnNewDocument;
        public event ApplicationEventsSink_OnSaveDocumentEventHandler OnSaveDocument;
        public event ApplicationEventsSink_OnCloseDocumentEventHandler OnCloseDocument;
        public event ApplicationEventsSink_OnActivateDocumentEventHandler OnActivateDocument;

        internal void FireOpen(Document doc, string name, EventTimingEnum timing)
        {
            HandlingCodeEnum code;
            OnOpenDocument?.Invoke(doc, name, timing, new NameValueMap(), out code);
        }

        internal void FireNew(Document doc, EventTimingEnum timing)
        {
            HandlingCodeEnum code;
            OnNewDocument?.Invoke(doc, timing, new NameValueMap(), out code);
        }

        internal void FireSave(Document doc, EventTimingEnum timing, NameValueMap context)
        {
            HandlingCodeEnum code;
            OnSaveDocument?.Invoke(doc, timing, context, out code);
        }

        internal void FireClose(Document doc, string name, EventTimingEnum timing)
        {
            HandlingCodeEnum code;
            OnCloseDocument?.Invoke(doc, name, timing, new NameValueMap(), out code);
        }

        internal void FireActivate(Document doc)
        {
            HandlingCodeEnum code;
            // Fires only once, with kAfter. Inventor raises this event both before and after
            // activation, so handlers that act on kBefore never run under this stub.
            OnActivateDocument?.Invoke(doc, EventTimingEnum.kAfter, new NameValueMap(), out code);
        }
    }

    /// <summary>The file dialogs' events (no dialog is shown here).</summary>
    public class FileUIEvents { }

    public class UserInterfaceManager
    {
        public UserInterfaceManager()
        {
            InterfaceStyle = InterfaceStyleEnum.kRibbonInterface;
            Ribbons = new Ribbons();
        }

        public InterfaceStyleEnum InterfaceStyle { get; set; }
        public Ribbons Ribbons { get; private set; }
    }

    /// <summary>The ribbons of the environments: "ZeroDoc", "Part" and "Assembly".</summary>
    public class Ribbons : IEnumerable
    {
        /// <summary>
        /// Only these three ribbons exist, while Inventor also has others, such as Drawing. An
        /// unknown name makes First throw InvalidOperationException.
        /// </summary>
        private readonly List<Ribbon> list = new List<Ribbon> { new Ribbon("ZeroDoc"), new Ribbon("Part"), new Ribbon("Assembly") };

        public Ribbon this[string internalName] { get { return list.First(r => r.InternalName == internalName); } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class Ribbon
    {
        internal Ribbon(string internalName) { InternalName = internalName; RibbonTabs = new RibbonTabs(); }

        public string InternalName { get; private set; }
        public RibbonTabs RibbonTabs { get; private set; }
    }

    /// <summary>The tabs of a ribbon; the host's own tabs (tools, add-ins) are there from the start.</summary>
    public class RibbonTabs : IEnumerable
    {
        private readonly List<RibbonTab> list = new List<RibbonTab> { new RibbonTab("Tools", "id_TabTools"), new RibbonTab("Add-Ins", "id_AddInsTab") };

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

        public RibbonTab this[string internalName]
        {
            get
            {
                RibbonTab tab = list.FirstOrDefault(t => t.InternalName == internalName);
                if (tab == null) throw new ArgumentException("No ribbon tab " + internalName);
                return tab;
            }
        }

        /// <summary>
        /// clientId, targetTabInternalName and insertBeforeTargetTab are ignored here. The tab is
        /// always appended last, where Inventor places it next to the target tab.
        /// </summary>
        public RibbonTab Add(string displayName, string internalName, string clientId, string targetTabInternalName = "", bool insertBeforeTargetTab = false)
        {
            var tab = new RibbonTab(displayName, internalName);
            list.Add(tab);
            return tab;
        }
    }

    public class RibbonTab
    {
        internal RibbonTab(string displayName, string internalName) { DisplayName = displayName; InternalName = internalName; RibbonPanels = new RibbonPanels(); }

        public string DisplayName { get; private set; }
        public string InternalName { get; private set; }
        public RibbonPanels RibbonPanels { get; private set; }
    }

    public class RibbonPanels : IEnumerable
    {
        private readonly List<RibbonPanel> list = new List<RibbonPanel>();

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

        public RibbonPanel this[string internalName] { get { return list.First(p => p.InternalName == internalName); } }

        /// <summary>
        /// As with tabs, clientId and the target-panel arguments are ignored here, and the panel
        /// always goes last.
        /// </summary>
        public RibbonPanel Add(string displayName, string internalName, string clientId, string targetPanelInternalName = "", bool insertBeforeTargetPanel = false)
        {
            var panel = new RibbonPanel(displayName, internalName);
            list.Add(panel);
            return panel;
        }
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string displayName, string internalName) { DisplayName = displayName; InternalName = internalName; CommandControls = new CommandControls(); }

        public string DisplayName { get; private set; }
        public string InternalName { get; private set; }
        public CommandControls CommandControls { get; private set; }
    }

    public class CommandControls : IEnumerable
    {
        private readonly List<CommandControl> list = new List<CommandControl>();

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

        /// <summary>
        /// useLargeIcon, showText and the target-control arguments are ignored here. The button is
        /// always appended at the end of the panel.
        /// </summary>
        public CommandControl AddButton(ButtonDefinition buttonDefinition, bool useLargeIcon = false, bool showText = true, string targetControlInternalName = "", bool insertBeforeTargetControl = false)
        {
            var control = new CommandControl(buttonDefinition);
            list.Add(control);
            return control;
        }
    }

    public class CommandControl
    {
        internal CommandControl(ButtonDefinition definition) { ControlDefinition = definition; }
        public ButtonDefinition ControlDefinition { get; private set; }
    }

    public class CommandManager
    {
        public CommandManager() { ControlDefinitions = new ControlDefinitions(); }
        public ControlDefinitions ControlDefinitions { get; private set; }
    }

    public class ControlDefinitions : IEnumerable
    {
        private readonly List<ButtonDefinition> list = new List<ButtonDefinition>();

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

        public ButtonDefinition this[string internalName]
        {
            get
            {
                ButtonDefinition b = list.FirstOrDefault(d => d.InternalName == internalName);
                if (b == null) throw new ArgumentException("No control definition " + internalName);
                return b;
            }
        }

        /// <summary>Defines a button; an internal name can be defined once only.</summary>
        public ButtonDefinition AddButtonDefinition(string displayName, string internalName, CommandTypesEnum classification, object clientId = null,
            string descriptionText = "", string toolTipText = "", object standardIcon = null, object largeIcon = null,
            ButtonDisplayEnum buttonDisplay = ButtonDisplayEnum.kDisplayTextInLearningMode)
        {
            if (list.Any(d => d.InternalName == internalName)) throw new ArgumentException("Control definition " + internalName + " exists");
            // classification, clientId, descriptionText, toolTipText and buttonDisplay are not
            // kept by this stub, unlike Inventor, which stores them on the definition.
            var b = new ButtonDefinition(displayName, internalName, standardIcon, largeIcon);
            list.Add(b);
            return b;
        }
    }

    public delegate void ButtonDefinitionSink_OnExecuteEventHandler(NameValueMap Context);

    public class ButtonDefinition
    {
        internal ButtonDefinition(string displayName, string internalName, object standardIcon, object largeIcon)
        {
            DisplayName = displayName;
            InternalName = internalName;
            StandardIcon = standardIcon;
            LargeIcon = largeIcon;
            Enabled = true;
        }

        public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;

        public string DisplayName { get; private set; }
        public string InternalName { get; private set; }
        public object StandardIcon { get; private set; }
        public object LargeIcon { get; private set; }
        public bool Enabled { get; set; }

        /// <summary>Clicks the button: an enabled button runs its command.</summary>
        public void Execute()
        {
            if (Enabled && OnExecute != null) OnExecute(new NameValueMap());
        }
    }

    /// <summary>The status bar's progress bar: steps taken and the message shown.</summary>
    public class ProgressBar
    {
        internal ProgressBar(int numberOfSteps, string title) { NumberOfSteps = numberOfSteps; Title = title; Message = ""; }

        public int NumberOfSteps { get; private set; }
        public string Title { get; private set; }
        public string Message { get; set; }
        public int Progress { get; private set; }
        public bool IsClosed { get; private set; }

        public void UpdateProgress()
        {
            if (IsClosed) throw new InvalidOperationException("The progress bar is closed");
            if (Progress < NumberOfSteps) Progress++;
        }

        public void Close() { IsClosed = true; }
    }

    /// <summary>What the host hands an add-in on activation.</summary>
    public class ApplicationAddInSite
    {
        internal ApplicationAddInSite(Application application, ApplicationAddIn parent) { Application = application; Parent = parent; }

        public Application Application { get; private set; }
        public ApplicationAddIn Parent { get; private set; }
    }

    /// <summary>The interface of an add-in's entry class, which the host loads.</summary>
    public interface ApplicationAddInServer
    {
        void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime);
        void Deactivate();
        void ExecuteCommand(int CommandID);
        object Automation { get; }
    }

    /// <summary>A registered add-in: its entry class, created and activated as the host does at start.</summary>
    public class ApplicationAddIn
    {
        private readonly Application application;
        private readonly Type serverType;
        private ApplicationAddInServer server;

        internal ApplicationAddIn(Application application, Type serverType, string classIdString, string displayName)
        {
            this.application = application;
            this.serverType = serverType;
            ClassIdString = classIdString;
            DisplayName = displayName;
        }

        public string ClassIdString { get; private set; }
        public string DisplayName { get; private set; }
        public bool Activated { get { return server != null; } }
        public object Automation { get { return server == null ? null : server.Automation; } }

        public void Activate()
        {
            if (server != null) return;
            server = (ApplicationAddInServer)System.Activator.CreateInstance(serverType);
            // FirstTime is always true here, on every activation, whereas Inventor passes true
            // only on the first load after the add-in is installed.
            server.Activate(new ApplicationAddInSite(application, this), true);
        }

        public void Deactivate()
        {
            if (server == null) return;
            server.Deactivate();
            server = null;
        }
    }

    public class ApplicationAddIns : IEnumerable
    {
        private readonly Application application;
        private readonly List<ApplicationAddIn> list = new List<ApplicationAddIn>();

        internal ApplicationAddIns(Application application) { this.application = application; }

        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.ToList().GetEnumerator(); }

        public ApplicationAddIn ItemById(string classIdString)
        {
            return list.First(a => string.Equals(a.ClassIdString, classIdString, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Registers an add-in: its entry class with its GUID, and the display name that its
        /// registration gives (the host reads both from the add-in's manifest).
        /// </summary>
        public ApplicationAddIn Register(Type serverType, string displayName)
        {
            string clsid = "{" + serverType.GUID.ToString().ToUpperInvariant() + "}";
            var addIn = new ApplicationAddIn(application, serverType, clsid, displayName);
            list.Add(addIn);
            return addIn;
        }
    }
}
