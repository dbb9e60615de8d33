using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rennetor.NData;

namespace Rennetor.Command
{
    /// <summary>
    /// The server's answer to a command, or a command the server pushes (Id 0), as read from one
    /// JSON message. Fields the server leaves out stay null.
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
