// Stand-in for the simulation server: one client's connection (see Program.cs).
using System;
using System.Collections.Generic;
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
    /// before the user has signed in; a refusal is an answer with an Error. The first user signed
    /// in holds the server: other users' sign-ins and API calls are answered Locked (with the
    /// holder's session) while that session is open, and a new client that names that session to
    /// disconnect ends it. A change of a model is pushed (Id 0) as a conflict to the other
    /// sessions that asked for conflict notices; clearing it brings the model's tag to refresh.
    /// Any other command (the desktop's) is acknowledged and written out.
    /// </summary>
    public partial class Session
    {
        private static readonly List<Session> signedIn = new List<Session>();
        private static readonly List<Session> open = new List<Session>();

        private readonly SemaphoreSlim sending = new SemaphoreSlim(1, 1);
        private readonly string hostName;
        private JsonObject followUp;
        private bool notifyConflicts;
        private readonly WebSocket socket;
        private readonly Settings settings;
        private readonly ObjectStore store;
        private readonly int port;
        private readonly string sessionToken = Guid.NewGuid().ToString("N");
        private string clientType;
        private bool connected;
        private string user;
        private string channel;

        public Session(WebSocket socket, string hostName, Settings settings, ObjectStore store, int port)
        {
            this.socket = socket;
            this.hostName = hostName;
            this.settings = settings;
            this.store = store;
            this.port = port;
        }

        public async Task Run()
        {
            lock (open)
            {
                open.Add(this);
            }
            try
            {
                await Serve();
            }
            finally
            {
                lock (open)
                {
                    open.Remove(this);
                    signedIn.Remove(this);
                }
                if (settings.LocalUser != null)
                {
                    Environment.Exit(0);
                }
            }
        }

        private async Task Serve()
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
                    channel = (string)command["Channel"];
                    Handle((string)command["Type"], command["Parameters"]?.AsObject() ?? new JsonObject(), command["Attachments"]?.AsObject(), answer);
                }
                catch (Exception ex)
                {
                    // A refusal, or a call that failed on what it was given (a missing file, too few
                    // arguments): either way the client hears of it.
                    answer["Error"] = ex.Message;
                }
                await Send(answer);
                if (followUp != null)
                {
                    await Send(followUp);
                    followUp = null;
                }
            }
        }

        private async Task Send(JsonObject message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message.ToJsonString());
            await sending.WaitAsync();
            try
            {
                await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            finally
            {
                sending.Release();
            }
        }

        /// <summary>
        /// Answers Locked, with who holds the server, when another user holds it.
        /// </summary>
        private bool Locked(JsonObject answer)
        {
            Session holder;
            lock (open)
            {
                holder = signedIn.FirstOrDefault();
            }
            if (holder == null || holder.user == user)
            {
                return false;
            }
            answer["ServerAnswer"] = "Locked";
            answer["ServerLockedInfo"] = new JsonObject { ["HostName"] = holder.hostName, ["UserName"] = holder.user, ["Session"] = holder.sessionToken };
            return true;
        }

        /// <summary>
        /// Ends the session of that token, as a new client that takes the server over asks: it no
        /// longer holds the server, and its connection is closed.
        /// </summary>
        private static void End(string token)
        {
            Session ended;
            lock (open)
            {
                ended = open.FirstOrDefault(session => session.sessionToken == token);
                signedIn.Remove(ended);
            }
            ended?.socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait();
        }

        private void PushConflict(int modelId)
        {
            List<Session> others;
            lock (open)
            {
                others = open.Where(session => session != this && session.notifyConflicts).ToList();
            }
            foreach (Session other in others)
            {
                _ = other.Send(new JsonObject { ["Id"] = 0, ["Conflicts"] = new JsonArray(new JsonObject { ["ModelID"] = modelId }) });
            }
        }

        private void Handle(string type, JsonObject parameters, JsonObject attachments, JsonObject answer)
        {
            switch (type)
            {
                case "NEW_CLIENT":
                    clientType = (string)parameters["ClientType"];
                    if ((string)parameters["DisconnectSessionToken"] is string taken)
                    {
                        End(taken);
                    }
                    answer["SessionToken"] = sessionToken;
                    // The stand-in renders plots itself (an image export draws them), as a graphics server.
                    answer["IsGraphicsServer"] = true;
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
                    user ??= settings.LocalUser;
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
                    lock (open)
                    {
                        signedIn.Add(this);
                    }
                    // Signed in, but told when another user holds the server, as its calls will be.
                    Locked(answer);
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
                case "CAD_OP_REPLY":
                    RecordCadReply(parameters);
                    return;
                case "SAVE_PREFERENCES":
                    settings.SavePreferences();
                    return;
                case "SERVER_LOCKED":
                    Locked(answer);
                    return;
                case "CONFLICT_NOTIFICATION":
                    notifyConflicts = (bool)parameters["Enable"];
                    return;
                case "CLEAR_CONFLICTS":
                    followUp = new JsonObject { ["Id"] = 0, ["RefreshDueToConflicts"] = new JsonArray(store.ModelTag((int)parameters["ModelID"])) };
                    return;
                case "INITIALIZE_SYSTEM_PROPERTIES":
                case "INITIALIZE_PREFERENCES":
                case "INITIALIZE":
                case "POST_INITIALIZE":
                case "API_CONNECT_FINALIZED":
                case "RESPONSE":
                    // Steps of the session's set-up and notices that the stand-in only acknowledges.
                    return;
            }
            if (Locked(answer))
            {
                return;
            }
            switch (type)
            {
                case "API_UTIL_CALL":
                    JsonObject returned = store.CallUtil((string)parameters["Method"], Arguments(attachments), settings.Preferences);
                    answer["APIReturnValue"] = returned;
                    if ((string)parameters["Method"] == "create")
                    {
                        store.Modified((int)returned["ModelID"], user, true);
                    }
                    return;
                case "API_METHOD_CALL":
                    string method = (string)parameters["Method"];
                    answer["APIReturnValue"] = store.CallMethod((int)parameters["ModelID"], (int)parameters["ObjectID"], method, Arguments(attachments));
                    if (method is "set" or "create" or "remove")
                    {
                        store.Modified((int)parameters["ModelID"], user, false);
                        PushConflict((int)parameters["ModelID"]);
                    }
                    return;
                case "LOOP":
                    answer["APIReturnValue"] = store.Item((int)parameters["ModelID"], (int)parameters["ObjectID"], (int)parameters["OrigSize"], (int)parameters["Item"]);
                    return;
                default:
                    RecordDesktopCommand(type, channel, parameters);
                    return;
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
