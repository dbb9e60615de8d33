using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using Rennetor.Bidirectional.Base;
using Rennetor.CadInterface;
using Rennetor.CadInterface.UserControls;
using Rennetor.InventorOneWindowAddIn;
using Application = Inventor.Application;

namespace InventorHost
{
    /// <summary>
    /// Does Inventor's part for the link add-ins: starts the Inventor stand-in, registers and
    /// activates the add-ins as Inventor does at its start, opens documents (firing the document
    /// events), and runs the commands named on the command line: button clicks, the user's
    /// selections and the requests of the simulation side, called on the service object as the
    /// service calls them. Usage: InventorHost [folder] command[:arg,arg...] ...
    /// </summary>
    public static class Program
    {
        public const string LinkName = "LiveLink for RENNETOR (5.3)";
        public const string OneWindowName = "RENNETOR One Window (5.3)";

        [STAThread]
        public static int Main(string[] args)
        {
            string folder = args.Length > 0 && !args[0].Contains(":") && Directory.Exists(args[0]) ? args[0] : Path.GetTempPath();
            Application app = StartInventor(folder);
            foreach (string command in args.Where(a => a != folder))
            {
                Run(app, command, folder, Console.Out);
            }
            if (!app.HasQuit)
            {
                app.Quit();
            }
            return 0;
        }

        /// <summary>
        /// A fresh Inventor session with the sample documents written to the folder and the link
        /// and one-window add-ins activated, in their load order.
        /// </summary>
        public static Application StartInventor(string folder)
        {
            var app = new Application();
            SampleModels.CreateAssembly(app, folder);
            app.ApplicationAddIns.Register(typeof(InventorInterface), LinkName).Activate();
            app.ApplicationAddIns.Register(typeof(OneWindowAddin), OneWindowName).Activate();
            return app;
        }

        /// <summary>The one-window add-in of the session.</summary>
        public static OneWindowAddin OneWindow(Application app)
        {
            return (OneWindowAddin)app.ApplicationAddIns.Cast<ApplicationAddIn>().Single(a => a.DisplayName == OneWindowName).Automation;
        }

        /// <summary>The link's request service in the session.</summary>
        public static BidirectionalBase Service(Application app)
        {
            InventorInterface addin = app.ApplicationAddIns.Cast<ApplicationAddIn>()
                .Where(a => a.DisplayName == LinkName).Select(a => ((AddinWrapper)a.Automation).Addin).Single();
            return addin.Handler;
        }

        /// <summary>Runs one command and prints what it did.</summary>
        public static void Run(Application app, string command, string folder, TextWriter output)
        {
            int colon = command.IndexOf(':');
            string name = colon < 0 ? command : command.Substring(0, colon);
            string[] a = colon < 0 ? new string[0] : command.Substring(colon + 1).Split(',');
            BidirectionalBase service = Service(app);
            string warning = "";
            object result;
            switch (name)
            {
                case "open": result = app.Documents.Open(Path.Combine(folder, a[0])).DisplayName; break;
                case "select": result = Select(app.ActiveDocument, a); break;
                case "click": app.CommandManager.ControlDefinitions[a[0]].Execute(); result = "clicked"; break;
                case "parameters": result = ChooseParameters(app, a.Where(p => p != "").ToArray(), output); break;
                case "save": app.ActiveDocument.SaveAs(Path.Combine(folder, a[0]), false); result = app.ActiveDocument.FullFileName; break;
                case "hide": result = Hide(app.ActiveDocument, a); break;
                case "test": result = RunTestStep(OneWindow(app), a.Select((x, i) => i == 0 || x.StartsWith("?") ? x : Path.Combine(folder, x)).ToArray()); break;
                case "progress":
                    Inventor.ProgressBar bar = app.LastProgressBar;
                    result = bar == null ? "none" : string.Format("\"{0}\" {1}/{2} steps, message \"{3}\", closed: {4}", bar.Title, bar.Progress, bar.NumberOfSteps, bar.Message, bar.IsClosed);
                    break;
                case "exportModel2": result = service.exportModel2(Path.Combine(folder, a[0])); break;
                case "exportModel3": result = service.exportModel3(Path.Combine(folder, a[0]), a.Length > 1 ? int.Parse(a[1]) : 0); break;
                case "getParameterInfo": result = service.getParameterInfo(a.Length > 0 ? a : null, ref warning); break;
                case "setEquations":
                    result = service.setEquations(a.Length, a.Select(e => e.Split('=')[0]).ToArray(), a.Select(e => e.Split('=')[1]).ToArray());
                    break;
                case "queryFeatureType": result = service.queryFeatureType(a[0]); break;
                case "getActiveDocument": result = service.getActiveDocument(a.Length > 0 ? int.Parse(a[0]) : 0); break;
                case "selectDocument": result = service.selectDocument(a.Length, a.Select(s => s == "" ? " " : s).ToArray()); break;
                case "openModel": result = service.openModel(a[0].StartsWith("?") ? "?" + Path.Combine(folder, a[0].Substring(1)) : Path.Combine(folder, a[0])); break;
                case "saveModel": result = service.saveModel(Path.Combine(folder, a[0])); break;
                case "close": result = service.close(); break;
                case "quit": service.quit(); result = "Inventor quit: " + app.HasQuit; break;
                case "setObjectTypeFilter": service.setObjectTypeFilter(int.Parse(a[0])); result = ""; break;
                case "setAssocFlags": service.setAssocFlags(int.Parse(a[0])); result = ""; break;
                case "getGeomUnit": result = service.getGeomUnit(int.Parse(a[0])); break;
                default: throw new ArgumentException("Unknown command " + name);
            }
            Idle();
            output.WriteLine("{0}: {1}", command, Show(result));
            if (warning != "")
            {
                output.WriteLine("  warning: " + warning);
            }
            foreach (var report in new[] { Tuple.Create("last error", service.getLastError()), Tuple.Create("details", service.getLastErrorDetails()), Tuple.Create("warnings", service.getLastWarnings()) })
            {
                if (!string.IsNullOrEmpty(report.Item2))
                {
                    output.WriteLine("  {0}: {1}", report.Item1, Show(report.Item2));
                }
            }
        }

        /// <summary>
        /// The user's selection: entities named by their key in the document ("B1F3" face 3 of
        /// body 1, "Bracket:1|B1E10" an edge in an assembly, "Bracket:2" an occurrence).
        /// </summary>
        private static string Select(Document doc, string[] keys)
        {
            doc.SelectSet.Clear();
            foreach (string key in keys)
            {
                doc.SelectSet.Select(Bind(doc, key));
            }
            return doc.SelectSet.Count + " selected";
        }

        /// <summary>The user hides bodies, named by their keys.</summary>
        private static string Hide(Document doc, string[] keys)
        {
            foreach (string key in keys)
            {
                ((SurfaceBody)Bind(doc, key)).Visible = false;
            }
            return keys.Length + " hidden";
        }

        private static object Bind(Document doc, string key)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(key);
            object match;
            return doc.ReferenceKeyManager.BindKeyToObject(ref bytes, 0, out match);
        }

        /// <summary>One step of a scripted test, on the one-window add-in's test runner.</summary>
        private static string RunTestStep(OneWindowAddin addin, string[] step)
        {
            typeof(Rennetor.ComAddIn.AddIn.Test.ICADTestRunner).GetMethod(step[0]).Invoke(addin.TestRunner, step.Skip(1).ToArray<object>());
            return "done";
        }

        /// <summary>
        /// Clicks "Parameters" of the active document's ribbon; in the dialog, prints the listed
        /// parameters, ticks the named ones (the file keeps the list) and presses OK.
        /// </summary>
        public static string ChooseParameters(Application app, string[] names, TextWriter output)
        {
            string button = app.ActiveDocument is PartDocument ? "Rennetor:LiveLink:PartParameters" : "Rennetor:LiveLink:AssemblyParameters";
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                ParameterSelectionDialog dialog = System.Windows.Forms.Application.OpenForms.OfType<ParameterSelectionDialog>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                {
                    return;
                }
                timer.Stop();
                foreach (DataGridViewRow row in dialog.ParamTreeDataGridView.Rows)
                {
                    output.WriteLine("  {0} [{1}] {2}", row.Cells["Name"].Value, row.Cells["Unit"].Value, row.Cells["Value"].Value);
                    row.Cells["Transfer"].Value = names.Contains((string)row.Cells["Name"].Value);
                }
                dialog.SetSaveCheckBox(true);
                dialog.OkButton.PerformClick();
            };
            timer.Start();
            app.CommandManager.ControlDefinitions[button].Execute();
            timer.Dispose();
            return string.Join(" ", ((InventorInterface)((AddinWrapper)app.ApplicationAddIns.Cast<ApplicationAddIn>().First(a => a.DisplayName == LinkName).Automation).Addin)
                .Handler.ParameterUi.ParameterHandler.RetrieveParameterList(app.ActiveDocument.FullFileName));
        }

        /// <summary>
        /// Inventor's message loop between two commands: what the add-ins posted to their
        /// window thread (such as a finished background worker) is handled.
        /// </summary>
        public static void Idle()
        {
            for (int i = 0; i < 10; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private static string Show(object result)
        {
            var list = result as IEnumerable<string>;
            string text = list != null ? string.Join(", ", list) : result == null ? "null" : result.ToString();
            return text.Replace('\0', '|');
        }
    }
}
