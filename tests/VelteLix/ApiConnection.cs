using System;
using System.Collections.Generic;
using System.Reflection;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.CommunicationUtil;
using Tests.Communication;
using Util;
using VelteLix.Engine;
using VelteLix.Util;

namespace Tests.ModelApi
{
    /// <summary>
    /// Connects the model API to the server stand-in behind the Excel check: what APIEngine.Connect
    /// does after the check (the API's own answer handler, blocker and error handler on a WebSocket
    /// manager), then ModelUtil.connect's sequence of commands, as user alice.
    /// </summary>
    sealed class ApiConnection : IDisposable
    {
        public readonly ServerStandIn Server = new ServerStandIn();

        public WebSocketBridgeCommandManager Manager { get; private set; }

        public ApiConnection()
        {
            Connect();
        }

        /// <summary>
        /// Connects the API to the stand-in; again after a disconnect.
        /// </summary>
        public void Connect()
        {
            SystemUtil.SetProperty("cs.prefsdir", System.IO.Path.Combine(Tests.RallaVik.TestInstall.Root, "prefs"));
            Assembly api = typeof(APIEngine).Assembly;
            FileManager fileManager = new FileManager(null);
            ICommandAnswerHandler answerHandler = (ICommandAnswerHandler)Create(api, "APICommandAnswerHandler");
            Manager = new WebSocketBridgeCommandManager(new[] { answerHandler, new CommonCommandAnswerHandler(fileManager, null) },
                (IClientBlocker)Create(api, "APIClientBlocker"), (ICommunicationErrorHandler)Create(api, "APICommunicationErrorHandler"));
            answerHandler.GetType().GetProperty("CommandManager").SetValue(answerHandler, Manager);
            fileManager.CommandManager = Manager;
            typeof(APIEngine).GetField("fileManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, fileManager);
            typeof(APIEngine).GetField("commandAnswerHandler", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, answerHandler);
            // A busy handler set before connecting goes to the new answer handler, as APIEngine.Connect copies it.
            APIEngine.ServerBusyHandler = APIEngine.ServerBusyHandler;
            APIEngine.CommandManager = Manager;

            CsServerLocator locator = CsServerLocator.of("localhost", Server.Port, false);
            Manager.NewClient(locator, APIEngine.ClientType, null, null, null);
            Manager.Server = locator;
            Manager.Username = "alice";
            Manager.PasswordHash = new string(SecurityUtil.Encrypt("secret".ToCharArray()));
            Manager.RunAndWait(new ConnectCommand());
            Manager.RunAndWait(AutenticateCommandBase.create(Manager, null, null));
            Manager.RunAndWait(new InitializeSystemPropertiesCommand());
            Manager.RunAndWait(new InitializePreferencesCommand());
            List<string> history = new List<string>();
            List<string> nameAndPassword = new List<string>();
            ConnectionPreferences.setConnectionPreferences(history, nameAndPassword, locator);
            Manager.RunAndWait(new BasicInitializeCommand(BridgeCommand.CommandType.INITIALIZE, false, history.ToArray(), nameAndPassword.ToArray()));
            Manager.RunAndWait(new BasicPostInitializeCommand(BridgeCommand.CommandType.POST_INITIALIZE));
            Manager.RunAndWait(new APIConnectFinalizedCommand());
        }

        /// <summary>
        /// Another client of the stand-in, signed in with its own manager outside the API.
        /// </summary>
        public WebSocketBridgeCommandManager SignIn(string user, string password)
        {
            WebSocketBridgeCommandManager other = new WebSocketBridgeCommandManager(new ICommandAnswerHandler[0], null, new RecordingErrorHandler());
            other.NewClient(CsServerLocator.of("localhost", Server.Port, false), ClientType.NORMAL, null);
            other.Username = user;
            other.PasswordHash = new string(SecurityUtil.Encrypt(password.ToCharArray()));
            other.RunAndWait(new ConnectCommand());
            other.RunAndWait(AutenticateCommandBase.create(other, null, null));
            return other;
        }

        private static object Create(Assembly api, string engineClass)
        {
            return Activator.CreateInstance(api.GetType("VelteLix.Engine." + engineClass), true);
        }

        public void Dispose()
        {
            ModelUtil.setModelChangedHandler(null);
            ModelUtil.setServerBusyHandler(null);
            ModelUtil.disconnect();
            Server.Dispose();
        }
    }
}
