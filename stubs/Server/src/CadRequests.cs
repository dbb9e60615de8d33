// Stand-in for the simulation server: its CAD requests to the CAD desktop clients (see
// Program.cs). The server's own reasons to ask (a geometry import) are not rebuilt: each line on
// the stand-in's standard input is a CAD operation as JSON ({"Type": "NGetCadGeomUnits",
// "LinkName": ...}), sent to every signed-in client of type CAD, and each reply the stand-in
// receives is written to its standard output as a line "CAD_OP_REPLY <parameters as JSON>".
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
    public partial class Session
    {
        private static readonly List<Session> sessions = new List<Session>();
        private readonly SemaphoreSlim sending = new SemaphoreSlim(1);

        private static void Register(Session session)
        {
            lock (sessions)
            {
                sessions.Add(session);
            }
        }

        /// <summary>
        /// Sends each CAD operation read from the input, as a command of the server (Id 0), until
        /// the input ends.
        /// </summary>
        public static void RelayCadOperations(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                byte[] command = Encoding.UTF8.GetBytes(new JsonObject { ["Id"] = 0, ["ServerAnswer"] = "Done", ["CadOperation"] = JsonNode.Parse(line) }.ToJsonString());
                List<Session> cadClients;
                lock (sessions)
                {
                    sessions.RemoveAll(s => s.socket.State != WebSocketState.Open);
                    cadClients = sessions.Where(s => s.clientType == "CAD" && s.user != null).ToList();
                }
                foreach (Session session in cadClients)
                {
                    session.SendAsync(command).Wait();
                }
            }
        }

        private static void RecordCadReply(JsonObject parameters)
        {
            Console.WriteLine("CAD_OP_REPLY " + parameters.ToJsonString());
        }

        /// <summary>
        /// Answers and the relayed operations share the socket, one message at a time.
        /// </summary>
        private async Task SendAsync(byte[] message)
        {
            await sending.WaitAsync();
            try
            {
                await socket.SendAsync(new ArraySegment<byte>(message), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            finally
            {
                sending.Release();
            }
        }
    }
}
