// Stand-in for the Revit API (no package of it is served): the UI side that the Revit add-in
// (004-006) calls: applications, commands and their availability, the ribbon, dockable panes,
// external events, the dialog-showing and view-activated events and the preview control. The host
// (the example or a test) creates the applications, opens a document and runs what Revit would.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : EventArgs
    {
        public ViewActivatedEventArgs(View current) { CurrentActiveView = current; }
        public View CurrentActiveView { get; }
    }

    public class IdlingEventArgs : EventArgs { }

    public class DialogBoxShowingEventArgs : EventArgs
    {
        public DialogBoxShowingEventArgs(string dialogId, bool cancellable) { DialogId = dialogId; Cancellable = cancellable; }
        public bool Cancellable { get; }
        public string DialogId { get; }
        public bool Cancelled { get; private set; }
        public bool Cancel() { if (Cancellable) Cancelled = true; return Cancelled; }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded, Cancelled, Failed }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand { Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements); }

    public interface IExternalCommandAvailability { bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories); }

    public class AddInId
    {
        private readonly string name;
        public AddInId(Guid guid, string name) { GUID = guid; this.name = name; }
        public Guid GUID { get; }
        public string GetAddInName() => name;
    }

    public class PushButtonData
    {
        private object image, largeImage;
        public PushButtonData(string name, string text, string assemblyName, string className) { Name = name; Text = text; AssemblyName = assemblyName; ClassName = className; }
        public string Name { get; }
        public string Text { get; set; }
        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
        public string ToolTip { get; set; }
        public System.Windows.Media.ImageSource Image { get => (System.Windows.Media.ImageSource)image; set => image = value; }
        public System.Windows.Media.ImageSource LargeImage { get => (System.Windows.Media.ImageSource)largeImage; set => largeImage = value; }
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string tab, string name) { Tab = tab; Name = name; Title = name; }
        public string Tab { get; }
        public string Name { get; }
        public string Title { get; set; }
        public List<PushButtonData> Items { get; } = new List<PushButtonData>();
        /// <summary>
        /// The button data itself is returned, where Revit's AddItem returns a new RibbonItem (a
        /// PushButton for push button data). Code here therefore never gets a button object to
        /// change later. A duplicate name throws, as in Revit.
        /// </summary>
        public PushButtonData AddItem(PushButtonData data)
        {
            if (Items.Any(i => i.Name == data.Name)) throw new Autodesk.Revit.Exceptions.ArgumentException("A button named " + data.Name + " exists on " + Name);
            Items.Add(data);
            return data;
        }
    }

    public class DockablePaneId
    {
        public DockablePaneId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
    }

    public interface IDockablePaneProvider { void SetupDockablePane(DockablePaneProviderData data); }

    public class DockablePaneProviderData
    {
        private object frameworkElement;
        public System.Windows.FrameworkElement FrameworkElement { get => (System.Windows.FrameworkElement)frameworkElement; set => frameworkElement = value; }
        public bool VisibleByDefault { get; set; }
    }

    /// <summary>A registered pane; it exists once its provider has set it up.</summary>
    public class DockablePane
    {
        private static readonly Dictionary<Guid, DockablePane> panes = new Dictionary<Guid, DockablePane>();
        private bool shown;
        private DockablePane(string title, bool shown) { Title = title; this.shown = shown; }
        public string Title { get; }
        /// <summary>
        /// Both checks read the same table of registered panes, so here a pane counts as existing
        /// as soon as it is registered. Revit's built-in panes are never in this table.
        /// </summary>
        public static bool PaneIsRegistered(DockablePaneId id) => panes.ContainsKey(id.Guid);
        public static bool PaneExists(DockablePaneId id) => panes.ContainsKey(id.Guid);
        public void Show() => shown = true;
        public void Hide() => shown = false;
        public bool IsShown() => shown;

        internal static void Register(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            if (panes.ContainsKey(id.Guid)) throw new Autodesk.Revit.Exceptions.ArgumentException("The pane is registered already.");
            var data = new DockablePaneProviderData();
            provider.SetupDockablePane(data);
            panes[id.Guid] = new DockablePane(title, data.VisibleByDefault);
        }

        internal static DockablePane Get(DockablePaneId id)
        {
            DockablePane pane;
            if (!panes.TryGetValue(id.Guid, out pane)) throw new Autodesk.Revit.Exceptions.ArgumentException("No pane " + id.Guid);
            return pane;
        }
    }

    /// <summary>The application at start-up: ribbon, panes, events.</summary>
    public class UIControlledApplication
    {
        public UIControlledApplication(Autodesk.Revit.ApplicationServices.ControlledApplication application, AddInId addInId)
        {
            ControlledApplication = application;
            ActiveAddInId = addInId;
        }
        public Autodesk.Revit.ApplicationServices.ControlledApplication ControlledApplication { get; }
        public AddInId ActiveAddInId { get; }
        public List<string> Tabs { get; } = new List<string>();
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();

        public void CreateRibbonTab(string tabName)
        {
            if (Tabs.Contains(tabName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The tab " + tabName + " exists.");
            Tabs.Add(tabName);
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            // Only the tab is checked here. A second panel with the same name on one tab is added,
            // where Revit throws an ArgumentException.
            if (!Tabs.Contains(tabName)) throw new Autodesk.Revit.Exceptions.ArgumentException("No tab " + tabName);
            var panel = new RibbonPanel(tabName, panelName);
            Panels.Add(panel);
            return panel;
        }

        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider) => DockablePane.Register(id, title, provider);
        public DockablePane GetDockablePane(DockablePaneId id) => DockablePane.Get(id);
        public event EventHandler<Autodesk.Revit.UI.Events.ViewActivatedEventArgs> ViewActivated;
        public event EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs> Idling;
        internal void OnIdling(object sender) => Idling?.Invoke(sender, new Autodesk.Revit.UI.Events.IdlingEventArgs());
        internal void OnViewActivated(object sender, View view) => ViewActivated?.Invoke(sender, new Autodesk.Revit.UI.Events.ViewActivatedEventArgs(view));
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }
        public Document Document { get; }
        public View ActiveView { get; internal set; }
    }

    /// <summary>The running application that commands and external events get.</summary>
    public class UIApplication
    {
        private readonly UIControlledApplication controlled;
        public UIApplication(UIControlledApplication controlled) { this.controlled = controlled; }
        public Autodesk.Revit.ApplicationServices.Application Application => controlled.ControlledApplication.Application;
        public UIDocument ActiveUIDocument { get; private set; }
        public DockablePane GetDockablePane(DockablePaneId id) => DockablePane.Get(id);
        public event EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs> DialogBoxShowing;

        /// <summary>Makes the document active and activates the view (null closes the active document).</summary>
        public void Activate(Document document, View view)
        {
            // Revit's UIApplication has no such method; the host calls it where a user would
            // switch documents or views. Every non-null view raises ViewActivated, even if it is
            // already the active view.
            ActiveUIDocument = document == null ? null : new UIDocument(document) { ActiveView = view };
            if (view != null) controlled.OnViewActivated(this, view);
        }

        /// <summary>Shows a dialog as Revit would: handlers may cancel it; returns whether it was cancelled.</summary>
        public bool ShowDialog(string dialogId, bool cancellable)
        {
            var args = new Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs(dialogId, cancellable);
            DialogBoxShowing?.Invoke(this, args);
            return args.Cancelled;
        }

        /// <summary>What Revit does when it is idle: raises Idling, then runs the external events raised since the last time.</summary>
        public int Idle()
        {
            // Revit's UIApplication has no public Idle method, so only the host drives this loop.
            // Idling handlers run first, then the external events that were queued before this
            // call.
            controlled.OnIdling(this);
            return ExternalEvent.RunRaised(this);
        }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }

    /// <summary>Brings work onto the application's thread: Raise queues it, the idle loop runs it.</summary>
    public class ExternalEvent : IDisposable
    {
        private static readonly List<ExternalEvent> raised = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;
        private ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }
        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);
        public bool IsPending { get { lock (raised) return raised.Contains(this); } }

        public ExternalEventRequest Raise()
        {
            lock (raised)
            {
                if (raised.Contains(this)) return ExternalEventRequest.Pending;
                raised.Add(this);
                System.Threading.Monitor.PulseAll(raised);
                return ExternalEventRequest.Accepted;
            }
        }

        /// <summary>Waits up to the given time for a raised event (the host's idle wait).</summary>
        public static bool WaitForRaised(int milliseconds)
        {
            lock (raised) return raised.Count > 0 || System.Threading.Monitor.Wait(raised, milliseconds) && raised.Count > 0;
        }

        internal static int RunRaised(UIApplication app)
        {
            List<ExternalEvent> events;
            lock (raised) { events = raised.ToList(); raised.Clear(); }
            foreach (var e in events) e.handler.Execute(app);
            return events.Count;
        }

        public void Dispose() { lock (raised) raised.Remove(this); }
    }

    public class PreviewControl : System.Windows.Controls.Grid, IDisposable
    {
        /// <summary>
        /// The document is ignored and nothing is drawn, and Dispose does nothing. Revit's
        /// PreviewControl displays the view inside the control.
        /// </summary>
        public PreviewControl(Document document, ElementId viewId) { ViewId = viewId; }
        public ElementId ViewId { get; }
        public void Dispose() { }
    }
}
