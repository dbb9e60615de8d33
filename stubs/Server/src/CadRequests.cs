// Stand-in for the simulation server: its CAD requests to the CAD desktop clients (see
// Program.cs). The server's own reasons to ask (a geometry import) are not rebuilt: each line on
// the stand-in's standard input is a CAD operation as JSON ({"Type": "NGetCadGeomUnits",
// "LinkName": ...}), sent to every signed-in client of type CAD, and each reply the stand-in
// receives is written to its standard output as a line "CAD_OP_REPLY <parameters as JSON>".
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
                List<Session> cadClients;
                lock (open)
                {
                    cadClients = signedIn.Where(session => session.clientType == "CAD").ToList();
                }
                foreach (Session session in cadClients)
                {
                    session.Send(new JsonObject { ["Id"] = 0, ["CadOperation"] = JsonNode.Parse(line) }).Wait();
                }
            }
        }

        private static void RecordCadReply(JsonObject parameters)
        {
            Console.WriteLine("CAD_OP_REPLY " + parameters.ToJsonString());
        }
    }
}
