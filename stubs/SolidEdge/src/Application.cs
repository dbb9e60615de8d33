// Stand-in for the Solid Edge API (not the real one): the application with its open documents,
// its events object and Quit. Solid Edge hands it to an add-in as a COM object (AsComObject).
using System.Runtime.InteropServices;

namespace SolidEdgeFramework
{
    /// <summary>The application's events; the add-in only holds on to them.</summary>
    public interface DISEApplicationEvents_Event
    {
    }

    /// <summary>The application as an add-in sees it.</summary>
    [ComImport, Guid("5B0A2E71-8E0F-4A53-9C0D-3F4E1B7A2C61"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface Application
    {
        Documents Documents { get; }

        /// <summary>The document in front, or null when none is open.</summary>
        object ActiveDocument { get; }

        object ApplicationEvents { get; }

        /// <summary>The main window's handle.</summary>
        int hWnd { get; }

        void Quit();
    }

    public class ApplicationClass : Application
    {
        public class Events : DISEApplicationEvents_Event
        {
        }

        public ApplicationClass()
        {
            Documents = new Documents(this);
            ApplicationEvents = new Events();
        }

        public Documents Documents { get; private set; }

        public object ActiveDocument { get; internal set; }

        public object ApplicationEvents { get; private set; }

        /// <summary>The stand-in has no window.</summary>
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

        /// <summary>This application as Solid Edge hands it to an add-in: a COM object.</summary>
        public Application AsComObject()
        {
            return (Application)ComObject.Wrap(this, typeof(Application));
        }
    }
}
