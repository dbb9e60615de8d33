// Stand-in for the simulation server: one client's connection (see Program.cs).
using System;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Rennetor.Server
{
    /// <summary>
    /// Reads the client's commands (JSON: Id, Type, Parameters, Attachments in Base64) and answers
    /// each with a message of the same Id. Only NEW_CLIENT, CONNECT and AUTHENTICATE are taken
    /// before the user has signed in; a refusal is an answer with an Error.
    /// </summary>
    public class Session
    {
        private readonly WebSocket socket;
        private readonly Settings settings;
        private readonly ObjectStore store;
        private readonly int port;
        private readonly string sessionToken = Guid.NewGuid().ToString("N");
        private string clientType;
        private bool connected;
        private string user;

        public Session(WebSocket socket, Settings settings, ObjectStore store, int port)
        {
            this.socket = socket;
            this.settings = settings;
            this.store = store;
            this.port = port;
        }

        public async Task Run()
        {
            byte[] buffer = new byte[65536];
            MemoryStream message = new MemoryStream();
            while (socket.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    break;
                }
                message.Write(buffer, 0, result.Count);
                if (!result.EndOfMessage)
                {
                    continue;
                }
                JsonObject command = JsonNode.Parse(message.ToArray()).AsObject();
                message.SetLength(0);
                JsonObject answer = new JsonObject { ["Id"] = (long)command["Id"], ["ServerAnswer"] = "Done" };
                try
                {
                    Handle((string)command["Type"], command["Parameters"]?.AsObject() ?? new JsonObject(), command["Attachments"]?.AsObject(), answer);
                }
                catch (Exception ex)
                {
                    // A refusal, or a call that failed on what it was given (a missing file, too few
                    // arguments): either way the client hears of it.
                    answer["Error"] = ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
            }
        }

        private void Handle(string type, JsonObject parameters, JsonObject attachments, JsonObject answer)
        {
            switch (type)
            {
                case "NEW_CLIENT":
                    clientType = (string)parameters["ClientType"];
                    answer["SessionToken"] = sessionToken;
                    string session = (string)parameters["Session"];
                    if (session != null)
                    {
                        // A new application session runs on this same server.
                        RequireUser();
                        answer["Jsonmap"] = new JsonObject
                        {
                            ["id"] = Guid.NewGuid().ToString("N"),
                            ["title"] = session.Substring(session.IndexOf('|') + 1),
                            ["uris"] = new JsonArray("ws://localhost:" + port + "/webbridge/websocket")
                        }.ToJsonString();
                    }
                    return;
                case "CONNECT":
                    connected = true;
                    return;
                case "AUTHENTICATE":
                    if (!connected)
                    {
                        throw new StandInException("Not_connected_to_a_server");
                    }
                    string name = (string)parameters["Username"];
                    if (!settings.Authenticate(name, (string)parameters["PasswordHash"]))
                    {
                        throw new StandInException("Invalid_username_or_password");
                    }
                    user = name;
                    return;
            }
            RequireUser();
            switch (type)
            {
                case "SERVICE":
                    if (!parameters["Services"].AsArray().Select(service => (int)service).SequenceEqual(new[] { 80 }))
                    {
                        throw new StandInException("Unknown_service");
                    }
                    answer["Jsonmap"] = new JsonObject { ["user"] = user, ["clienttype"] = clientType, ["sessiontoken"] = sessionToken }.ToJsonString();
                    return;
                case "SAVE_PREFERENCES":
                    settings.SavePreferences();
                    return;
                case "API_UTIL_CALL":
                    answer["APIReturnValue"] = store.CallUtil((string)parameters["Method"], Arguments(attachments), settings.Preferences);
                    return;
                case "API_METHOD_CALL":
                    answer["APIReturnValue"] = store.CallMethod((int)parameters["ModelID"], (int)parameters["ObjectID"], (string)parameters["Method"], Arguments(attachments));
                    return;
                case "LOOP":
                    answer["APIReturnValue"] = store.Item((int)parameters["ModelID"], (int)parameters["ObjectID"], (int)parameters["OrigSize"], (int)parameters["Item"]);
                    return;
                case "INITIALIZE_SYSTEM_PROPERTIES":
                case "INITIALIZE_PREFERENCES":
                case "INITIALIZE":
                case "POST_INITIALIZE":
                case "CONFLICT_NOTIFICATION":
                case "CLEAR_CONFLICTS":
                case "API_CONNECT_FINALIZED":
                case "SERVER_LOCKED":
                case "RESPONSE":
                    // Steps of the session's set-up and notices that the stand-in only acknowledges.
                    return;
                default:
                    throw new StandInException("Unknown_command " + type);
            }
        }

        private void RequireUser()
        {
            if (user == null)
            {
                throw new StandInException("Not_authenticated");
            }
        }

        private byte[] Arguments(JsonObject attachments)
        {
            string arguments = (string)attachments?["Arguments"];
            return arguments == null ? null : Convert.FromBase64String(arguments);
        }
    }

    /// <summary>
    /// A command the stand-in refuses; the message is a locale key.
    /// </summary>
    public class StandInException : Exception
    {
        public StandInException(string message) : base(message)
        {
        }
    }
}
