using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rennetor.Command;
using Rennetor.Communication;
using Util;

namespace Rennetor.NData
{
    /// <summary>
    /// The server's answer to a command, or a command the server pushes (Id 0), as read from one
    /// JSON message. Fields the server leaves out stay null; main windows' changes left out are none.
    /// </summary>
    public class CommandAnswer
    {
        /// <summary>
        /// The id of the command answered; 0 for a command the server sends on its own.
        /// </summary>
        public long Id { get; set; }

        [JsonProperty("ServerAnswer")]
        public ServerAnswerType AnswerType { get; set; }

        /// <summary>
        /// A refusal of the command, as a locale key.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// The address to renew an expired licence at.
        /// </summary>
        public string LicenseExpired { get; set; }

        public NAPIReturnValue APIReturnValue { get; set; }

        public NServerLockedInfo ServerLockedInfo { get; set; }

        /// <summary>
        /// JSON text of a service's or a new session's answer.
        /// </summary>
        public string Jsonmap { get; set; }

        public string SessionToken { get; set; }

        public bool IsGraphicsServer { get; set; }

        /// <summary>
        /// The kind of client the server takes the client for, when it differs from the one asked
        /// (a server of the other kind takes it for an ORDINARY_RENNETOR_CLIENT).
        /// </summary>
        public ClientType? ClientType { get; set; }

        public string SendResponse { get; set; }

        public string[] RefreshDueToConflicts { get; set; }

        public List<NConflict> Conflicts { get; set; }

        /// <summary>
        /// A file the server hands to the client, with its name and content.
        /// </summary>
        public string FileName { get; set; }

        public byte[] FileContent { get; set; }

        [JsonIgnore]
        public NCadOperation CadOperation { get; set; }

        /// <summary>
        /// What a command of the server is (ServerCommandType); null in an answer.
        /// </summary>
        public string CommandType { get; set; }

        /// <summary>
        /// "True" when the answer changes the client's GUI, "False" when it does not.
        /// </summary>
        public string HasGUIData { get; set; }

        /// <summary>
        /// The changes of the client's main windows.
        /// </summary>
        public List<NMainWindow> MainWindows { get; set; } = new List<NMainWindow>();

        public NNewWindow NewWindow { get; set; }

        /// <summary>
        /// "True" when the client is to show one main window only.
        /// </summary>
        public string SingleDesktop { get; set; }

        /// <summary>
        /// The server's tag for the client's first main window, which the client knew by its own tag.
        /// </summary>
        public string InitialDesktopTag { get; set; }

        public string InitialClientDesktopTag { get; set; }

        public string XTag { get; set; }

        /// <summary>
        /// A menu the client asked for.
        /// </summary>
        public NMenu Menu { get; set; }

        public ServiceAnswerType ServiceAnswer { get; set; }

        public NException Exception { get; set; }

        public NTestData TestData { get; set; }

        /// <summary>
        /// A part of an event of the server's renderer for the client's renderer: the part that
        /// starts it names its type, each part brings a block of its data, and an empty block ends it.
        /// </summary>
        public int? RendererEventType { get; set; }

        public byte[] RendererData { get; set; }

        /// <summary>
        /// An event of the licence server's connection.
        /// </summary>
        public NLicenseConnection LicenseConnection { get; set; }

        /// <summary>
        /// What the client selects, and whether it makes a new model ("True"), once its graphics
        /// are initialized.
        /// </summary>
        public string ObjectToSelectAfterGraphicsInit { get; set; }

        public string NewModelInDesktopAfterGraphicsInit { get; set; }

        [JsonProperty("ClientShutdownDecision")]
        private ClientShutdownDecision clientShutdownDecision;

        public ClientShutdownDecision getClientShutdownDecision()
        {
            return clientShutdownDecision;
        }

        /// <summary>
        /// Without a CommandType, a command of the server is a GUI one when it has GUI data (as
        /// such answers are queued), else it changes no GUI.
        /// </summary>
        public ServerCommandType ServerCommand()
        {
            return CommandType != null ? (ServerCommandType)Enum.Parse(typeof(ServerCommandType), CommandType)
                : HasGUIData == "True" ? ServerCommandType.GUI : ServerCommandType.NON_GUI;
        }

        public NMainWindow GetMainWindow(string tag)
        {
            return MainWindows.Find(window => window.Tag == tag);
        }

        public ServerAnswerType ServerAnswer()
        {
            return AnswerType;
        }

        /// <summary>
        /// A CAD operation is named by its "Type", the name of its class in Rennetor.NData; one of
        /// another name comes as a plain NCadOperation of that name.
        /// </summary>
        public static CommandAnswer FromJson(string json)
        {
            JObject message = JObject.Parse(json);
            CommandAnswer answer = message.ToObject<CommandAnswer>();
            JObject operation = message["CadOperation"] as JObject;
            if (operation != null)
            {
                Type type = typeof(NCadOperation).Assembly.GetType("Rennetor.NData." + (string)operation["Type"]);
                if (type == null || !typeof(NCadOperation).IsAssignableFrom(type))
                {
                    type = typeof(NCadOperation);
                }
                answer.CadOperation = (NCadOperation)operation.ToObject(type);
            }
            return answer;
        }
    }
}
