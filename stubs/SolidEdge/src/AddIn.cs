// Stand-in for the Solid Edge API (not the real one): the add-in interface and the add-in
// object that Solid Edge hands to an add-in on connection (a COM object, AsComObject), with the
// command bars it creates.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SolidEdgeFramework
{
    public enum SeConnectMode { seConnectAtStartup, seConnectByUser, seConnectExternally }

    public enum SeDisconnectMode { seDisconnectAtShutdown, seDisconnectByUser, seDisconnectExternally }

    /// <summary>What an add-in implements for Solid Edge to load it.</summary>
    public interface ISolidEdgeAddIn
    {
        void OnConnection(object Application, SeConnectMode ConnectMode, AddIn AddInInstance);
        void OnConnectToEnvironment(string EnvCatID, object pEnvironmentDispatch, bool bFirstTime);
        void OnDisconnection(SeDisconnectMode DisconnectMode);
    }

    /// <summary>Solid Edge's side of one loaded add-in.</summary>
    [ComImport, Guid("5B0A2E72-8E0F-4A53-9C0D-3F4E1B7A2C61"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface AddIn
    {
        /// <summary>The object the add-in exposes to Solid Edge and its automation clients.</summary>
        object Object { get; set; }

        int GuiVersion { get; set; }

        /// <summary>Adds a command bar named name to the environment (Part, Assembly, ...).</summary>
        CommandBar AddCommandBar(string environment, string name);
    }

    public class AddInClass : AddIn
    {
        private readonly List<CommandBar> _commandBars = new List<CommandBar>();

        public object Object { get; set; }

        public int GuiVersion { get; set; }

        /// <summary>The command bars the add-in added, in the order it added them.</summary>
        public IList<CommandBar> CommandBars
        {
            get { return _commandBars.AsReadOnly(); }
        }

        public CommandBar AddCommandBar(string environment, string name)
        {
            var commandBar = new CommandBar(environment, name);
            _commandBars.Add(commandBar);
            return commandBar;
        }

        /// <summary>This add-in object as Solid Edge hands it to an add-in: a COM object.</summary>
        public AddIn AsComObject()
        {
            return (AddIn)ComObject.Wrap(this, typeof(AddIn));
        }
    }

    /// <summary>
    /// An object handed out as Solid Edge hands its objects: a COM object whose calls go through
    /// the runtime's COM wrapper to the object's COM interface.
    /// </summary>
    internal static class ComObject
    {
        internal static object Wrap(object target, Type comInterface)
        {
            // A copy of the wrapper's interface record, so the runtime does not take the pointer
            // for its own wrapper and hand back the object itself.
            Type proxyType = typeof(object).Assembly.GetType("Mono.Interop.ComInteropProxy");
            if (proxyType == null) return target;
            IntPtr wrapper = Marshal.GetComInterfaceForObject(target, comInterface);
            IntPtr copy = Marshal.AllocHGlobal(2 * IntPtr.Size);
            Marshal.WriteIntPtr(copy, Marshal.ReadIntPtr(wrapper));
            Marshal.WriteIntPtr(copy, IntPtr.Size, Marshal.ReadIntPtr(wrapper, IntPtr.Size));
            object proxy = proxyType.GetMethod("GetProxy", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { copy, comInterface });
            return ((System.Runtime.Remoting.Proxies.RealProxy)proxy).GetTransparentProxy();
        }
    }
}
