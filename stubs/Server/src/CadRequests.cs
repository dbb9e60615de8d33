// Stand-in for the simulation server: its CAD requests to the CAD desktop clients, and its GUI
// changes to the desktop clients (see Program.cs). The server's own reasons to ask or to change
// the GUI (a geometry import, a model's tree) are not rebuilt: each line on the stand-in's
// standard input is a CAD operation as JSON ({"Type": "NGetCadGeomUnits", "LinkName": ...}),
// sent to every signed-in client of type CAD, or "GUI " and the GUI data of a server command as
// JSON ({"CommandType": "GUI", "HasGUIData": "True", "MainWindows": [...]}), sent to every
// signed-in client. Each CAD reply the stand-in receives is written to its standard output as a
// line "CAD_OP_REPLY <parameters as JSON>", each desktop command as "COMMAND <type> <channel>
// <parameters as JSON>".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Rennetor.Server
{
    public partial class Session
    {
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
                bool gui = line.StartsWith("GUI ");
                List<Session> clients;
                lock (open)
                {
                    clients = signedIn.Where(session => gui || session.clientType == "CAD").ToList();
                }
                foreach (Session session in clients)
                {
                    JsonObject message = gui ? JsonNode.Parse(line.Substring(4)).AsObject() : new JsonObject { ["CadOperation"] = JsonNode.Parse(line) };
                    message["Id"] = 0;
                    session.Send(message).Wait();
                }
            }
        }

        private static void RecordCadReply(JsonObject parameters)
        {
            Console.WriteLine("CAD_OP_REPLY " + parameters.ToJsonString());
        }

        /// <summary>
        /// A command of the desktop's GUI: the stand-in has no GUI model to change, so it only
        /// acknowledges the command and writes it out.
        /// </summary>
        private static void RecordDesktopCommand(string type, string channel, JsonObject parameters)
        {
            Console.WriteLine("COMMAND " + type + " " + channel + " " + parameters.ToJsonString());
        }
    }
}
