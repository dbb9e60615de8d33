// Stand-in for the simulation server (not the product's server): it accepts the client's
// WebSocket at /webbridge/websocket on a localhost port, signs users in from its own settings
// file and answers API calls from a plain object store. No simulation, and no licence is granted.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Rennetor.Server
{
    /// <summary>
    /// Start: dotnet Server.dll &lt;port&gt; [settings file] [model API assembly]; the settings file
    /// defaults to server.settings.json beside the program. Given the model API's assembly
    /// (VelteLix.dll), calls are answered with the types it declares, else by its naming rules.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: Server <port> [settings file]");
                return 2;
            }
            string settingsFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "server.settings.json");
            Settings settings = Settings.Load(settingsFile);
            ObjectStore store = new ObjectStore(args.Length > 2 ? new ApiTypes(args[2]) : new ConventionTypes());

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/webbridge/websocket/");
            listener.Start();
            Task.Run(() => Session.RelayCadOperations(Console.In));
            Console.WriteLine("listening on ws://localhost:" + port + "/webbridge/websocket");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                if (!context.Request.IsWebSocketRequest)
                {
                    context.Response.StatusCode = 400;
                    context.Response.Close();
                    continue;
                }
                Task.Run(async () =>
                {
                    var webSocket = (await context.AcceptWebSocketAsync(null)).WebSocket;
                    await new Session(webSocket, context.Request.RemoteEndPoint.Address.ToString(), settings, store, port).Run();
                });
            }
        }
    }
}
