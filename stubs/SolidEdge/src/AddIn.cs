// Stand-in for the Solid Edge API (not the real one): the add-in interface and the add-in
// object that Solid Edge hands to an add-in on connection, with the command bars it creates.
using System.Collections.Generic;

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
    public class AddIn
    {
        private readonly List<CommandBar> _commandBars = new List<CommandBar>();

        /// <summary>The object the add-in exposes to Solid Edge and its automation clients.</summary>
        public object Object { get; set; }

        public int GuiVersion { get; set; }

        /// <summary>The command bars the add-in added, in the order it added them.</summary>
        public IList<CommandBar> CommandBars
        {
            get { return _commandBars.AsReadOnly(); }
        }

        /// <summary>Adds a command bar named name to the environment (Part, Assembly, ...).</summary>
        public CommandBar AddCommandBar(string environment, string name)
        {
            var commandBar = new CommandBar(environment, name);
            _commandBars.Add(commandBar);
            return commandBar;
        }
    }
}
