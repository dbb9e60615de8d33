// Stand-in for the Solid Edge API (not the real one): the application with its open documents,
// its events object and Quit.
namespace SolidEdgeFramework
{
    /// <summary>The application's events; the add-in only holds on to them.</summary>
    public interface DISEApplicationEvents_Event
    {
    }

    public class Application
    {
        private class Events : DISEApplicationEvents_Event
        {
        }

        public Application()
        {
            Documents = new Documents(this);
            ApplicationEvents = new Events();
        }

        public Documents Documents { get; private set; }

        /// <summary>The document in front, or null when none is open.</summary>
        public object ActiveDocument { get; internal set; }

        public object ApplicationEvents { get; private set; }

        /// <summary>The main window's handle; the stand-in has no window.</summary>
        public int hWnd
        {
            get { return 0; }
        }

        /// <summary>True once Quit has closed the application.</summary>
        public bool HasQuit { get; private set; }

        /// <summary>Closes every document without saving and ends the application.</summary>
        public void Quit()
        {
            while (Documents.Count > 0)
                Documents.Item(1).Close(false);
            HasQuit = true;
        }
    }
}
