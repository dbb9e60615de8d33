using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Rennetor.LiveLink.AutoCAD;
using Rennetor.LiveLink.AutoCAD.Bridge;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AutoCADHost
{
    /// <summary>
    /// Does AutoCAD's part for the LiveLink: starts the AutoCAD stand-in with the sample drawing
    /// open, loads the plug-in as AutoCAD loads it, and runs the requests named on the command
    /// line against the 5.3 bridge. Mono's WCF opens the named-pipe services but has no
    /// named-pipe client, so each request is called on the service object, as the service calls
    /// it. Usage: AutoCADHost [folder] request[:arg,arg...] ...
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = args.Length > 0 && !args[0].Contains(":") && Directory.Exists(args[0]) ? args[0] : Path.GetTempPath();
            LiveLinkApplication plugin = StartAutoCAD(folder);
            try
            {
                BridgeOperations bridge = plugin.Bridges.OfType<Bridge53>().Single();
                foreach (string request in args.Where(a => a != folder))
                    Run(bridge, request, folder, Console.Out);
            }
            finally
            {
                if (!Application.HasQuit)
                    plugin.Terminate();
            }
            return 0;
        }

        /// <summary>A fresh AutoCAD session with the sample drawing open and the plug-in loaded.</summary>
        public static LiveLinkApplication StartAutoCAD(string folder)
        {
            Application.Reset();
            Application.DocumentManager.Open(SampleDrawing.Create(folder), false);
            Assembly assembly = Assembly.Load("Rennetor.LiveLink.AutoCAD.Dwg");
            var entry = (ExtensionApplicationAttribute)assembly.GetCustomAttributes(typeof(ExtensionApplicationAttribute), false).Single();
            var plugin = (IExtensionApplication)Activator.CreateInstance(entry.Type);
            plugin.Initialize();
            return (LiveLinkApplication)plugin;
        }

        /// <summary>Runs one request and prints what it returned and reported.</summary>
        public static void Run(BridgeOperations bridge, string request, string folder, TextWriter output)
        {
            int colon = request.IndexOf(':');
            string name = colon < 0 ? request : request.Substring(0, colon);
            string[] a = colon < 0 ? new string[0] : request.Substring(colon + 1).Split(',');
            // The simulation side names files by Windows paths.
            string file = Path.Combine(folder, a.Length > 0 ? a[0] : "").Replace('/', '\\');
            string warning = "";
            object result;
            switch (name)
            {
                case "exportModel2": result = bridge.exportModel2(file); break;
                case "exportModel3": result = bridge.exportModel3(file, a.Length > 1 ? int.Parse(a[1]) : 0); break;
                case "getParameterInfo": result = bridge.getParameterInfo(a.Length > 0 ? a : null, ref warning); break;
                case "setEquations":
                    result = bridge.setEquations(a.Length, a.Select(e => e.Split('=')[0]).ToArray(), a.Select(e => e.Split('=')[1]).ToArray());
                    break;
                case "queryFeatureType": result = bridge.queryFeatureType(a[0]); break;
                case "getActiveDocument": result = bridge.getActiveDocument(a.Length > 0 ? int.Parse(a[0]) : 0); break;
                case "selectDocument": result = bridge.selectDocument(a.Length, a); break;
                case "openModel": result = bridge.openModel(a[0].StartsWith("?") ? a[0] : Path.Combine(folder, a[0])); break;
                case "saveModel": result = bridge.saveModel(Path.Combine(folder, a[0])); break;
                case "close": result = bridge.close(); break;
                case "quit": bridge.quit(); result = "AutoCAD quit: " + Application.HasQuit; break;
                case "setObjectTypeFilter": bridge.setObjectTypeFilter(int.Parse(a[0])); result = ""; break;
                case "setAssocFlags": bridge.setAssocFlags(int.Parse(a[0])); result = ""; break;
                case "getGeomUnit": result = bridge.getGeomUnit(int.Parse(a[0])); break;
                default: output.WriteLine("unknown request " + name); return;
            }
            output.WriteLine("{0}: {1}", request, Show(result));
            if (result is List<string> && name.StartsWith("export"))
            {
                foreach (string written in (List<string>)result)
                    output.WriteLine("  {0} ({1} lines)", written, File.Exists(written) ? File.ReadAllLines(written).Length : 0);
                // A geometry export queues an UNDO on the command line, which AutoCAD runs once
                // it is idle.
                Document document = Application.DocumentManager.MdiActiveDocument;
                bool geometry = ((List<string>)result).Any(f => f.EndsWith(".sat"));
                for (int i = 0; geometry && i < 100 && document.CommandLine.Count == 0; i++)
                    Thread.Sleep(50);
                if (document != null)
                    lock (document.CommandLine)
                        document.CommandLine.ForEach(c => output.WriteLine("  command line: {0}", c.Replace("\n", " ").Trim()));
            }
            if (warning != "")
                output.WriteLine("  warning: {0}", warning);
            if (!string.IsNullOrEmpty(bridge.LastError) || !string.IsNullOrEmpty(bridge.LastErrorDetails))
                output.WriteLine("  last error: {0}; details: {1}", bridge.LastError, bridge.LastErrorDetails);
        }

        private static string Show(object result)
        {
            if (result == null)
                return "(null)";
            var list = result as List<string>;
            if (list != null)
                return list.Count + " entries: " + string.Join(" | ", list);
            return result.ToString().Replace("\0", "\\0");
        }
    }
}
