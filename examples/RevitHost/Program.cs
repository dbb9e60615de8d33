using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RENNETOR.LiveLink.Revit;

namespace RevitHost
{
    /// <summary>
    /// Does Revit's part for the add-in: reads its .addin manifest, starts the application class
    /// it names with the Revit stand-in, opens the sample model, then runs what the command line
    /// names, in order: an external command by its class name (after asking the availability
    /// class of its ribbon button), "nodocument" (closes the active document), or a request of
    /// the simulation side, called on the request service's object on a thread of its own while
    /// Revit idles (Mono's WCF has no named-pipe client): exportModel2:assocfile,
    /// getParameterInfo, setEquations:name=value,... An item -Dname=value sets a system property
    /// first (as -Dcs.root=folder names the RENNETOR installation). Usage: RevitHost [folder]
    /// [-Dname=value] item ...
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = args.Length > 0 && Directory.Exists(args[0]) ? args[0] : Path.GetTempPath();
            foreach (string property in args.Where(a => a.StartsWith("-D") && a.Contains("=")))
            {
                RallaVik.SystemUtil.SetProperty(property.Substring(2, property.IndexOf('=') - 2), property.Substring(property.IndexOf('=') + 1));
            }

            var host = new Host(folder, true, Console.Out);
            try
            {
                foreach (string item in args.Where(a => a != folder && !a.StartsWith("-D")))
                {
                    host.Run(item);
                }
            }
            finally
            {
                host.Shutdown();
            }

            return 0;
        }
    }

    /// <summary>A Revit session with the add-in loaded and the sample model open.</summary>
    public class Host
    {
        private readonly TextWriter output;
        private readonly string folder;

        public Host(string folder, bool withConfiguration, TextWriter output)
        {
            this.folder = folder;
            this.output = output;
            var revit = new ControlledApplication("2024", LanguageType.English_USA);
            SampleModel.CreateFamilyTemplates(revit.Application, folder);
            string manifest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RENNETOR.LiveLink.Revit.addin");
            var addIn = XDocument.Load(manifest).Descendants("AddIn").Single();
            Controlled = new UIControlledApplication(revit, new AddInId(Guid.Parse(addIn.Element("AddInId").Value), addIn.Element("Name").Value));
            AddInAssembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), addIn.Element("Assembly").Value));
            Application = (IExternalApplication)Activator.CreateInstance(AddInAssembly.GetType(addIn.Element("FullClassName").Value));
            UI = new UIApplication(Controlled);
            try
            {
                output.WriteLine("OnStartup: " + Application.OnStartup(Controlled));
            }
            catch (Exception e)
            {
                // Revit reports a start-up that throws and keeps what it had done.
                output.WriteLine("OnStartup failed: " + e.GetType().Name + ": " + e.Message);
            }

            foreach (var panel in Controlled.Panels)
            {
                output.WriteLine("Ribbon {0} / {1}: {2}", panel.Tab, panel.Title, string.Join(", ", panel.Items.Select(b => b.Name + " (" + b.ClassName + ", " + b.AvailabilityClassName + ")")));
            }

            Document = SampleModel.Create(revit.Application, withConfiguration);
            UI.Activate(Document, new FilteredElementCollector(Document).OfClass(typeof(View3D)).Cast<View>().First());
        }

        public UIControlledApplication Controlled { get; }
        public UIApplication UI { get; }
        public IExternalApplication Application { get; }
        public Assembly AddInAssembly { get; }
        public Document Document { get; }

        public void Run(string item)
        {
            int colon = item.IndexOf(':');
            string name = colon < 0 ? item : item.Substring(0, colon);
            string[] a = colon < 0 ? new string[0] : item.Substring(colon + 1).Split(',');
            string warning = string.Empty;
            var service = BidirectionalBaseHandler.Bidirectionalhandler;
            switch (name)
            {
                case "nodocument":
                    UI.Activate(null, null);
                    output.WriteLine("No document is active");
                    return;
                case "exportModel2":
                    Print(name, Request(() => service.exportModel2(Path.Combine(folder, a[0]))), service);
                    return;
                case "getParameterInfo":
                    Print(name, Request(() => service.getParameterInfo(a.Length > 0 ? a : null, ref warning)), service);
                    return;
                case "setEquations":
                    Print(name, Request(() => service.setEquations(a.Length, a.Select(e => e.Split('=')[0]).ToArray(), a.Select(e => e.Split('=')[1]).ToArray())), service);
                    return;
                default:
                    output.WriteLine("{0}: {1}", name, RunCommand(name));
                    return;
            }
        }

        /// <summary>Runs an external command as its ribbon button does: not at all when its availability class says no.</summary>
        public string RunCommand(string className)
        {
            var type = AddInTypes().SingleOrDefault(t => t.Name == className || t.FullName == className);
            if (type == null || !typeof(IExternalCommand).IsAssignableFrom(type))
            {
                return "no such command";
            }

            string availability = AvailabilityClassName(type.FullName);
            if (!string.IsNullOrEmpty(availability))
            {
                var check = (IExternalCommandAvailability)Activator.CreateInstance(AddInAssembly.GetType(availability));
                if (!check.IsCommandAvailable(UI, new CategorySet()))
                {
                    return "not available (" + availability + ")";
                }
            }

            var command = (IExternalCommand)Activator.CreateInstance(type, true);
            string message = string.Empty;
            Result result;
            try
            {
                result = command.Execute(new ExternalCommandData(UI), ref message, new ElementSet());
            }
            catch (Exception e)
            {
                return "failed: " + e.GetType().Name + ": " + e.Message;
            }

            UI.Idle();
            return result + (string.IsNullOrEmpty(message) ? string.Empty : " " + message);
        }

        /// <summary>The add-in's types that load (under Mono, not those with WPF types in their signatures).</summary>
        private IEnumerable<Type> AddInTypes()
        {
            try
            {
                return AddInAssembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        /// <summary>The availability class of the command's ribbon button; the add-in's button list when the ribbon could not be built.</summary>
        public string AvailabilityClassName(string commandClass)
        {
            var button = Controlled.Panels.SelectMany(p => p.Items).FirstOrDefault(b => b.ClassName == commandClass);
            if (button != null)
            {
                return button.AvailabilityClassName;
            }

            var fromList = LiveLinkRevitApplication.Buttons.FirstOrDefault(b => b[2] == commandClass);
            return fromList == null ? null : fromList[3];
        }

        /// <summary>Calls the service on a thread of its own while Revit idles, and returns what it returned.</summary>
        public T Request<T>(Func<T> call)
        {
            var task = Task.Run(call);
            while (!task.IsCompleted)
            {
                ExternalEvent.WaitForRaised(50);
                UI.Idle();
            }

            return task.Result;
        }

        public void Shutdown()
        {
            Application.OnShutdown(Controlled);
        }

        private void Print(string name, object result, BidirectionalBaseHandler service)
        {
            string text = result is IEnumerable list && !(result is string) ? string.Join(Environment.NewLine + "  ", list.Cast<object>()) : Convert.ToString(result);
            output.WriteLine("{0}: {1}", name, text);
            output.WriteLine("  last error: {0}; warnings: {1}", service.getLastError(), service.getLastWarnings().Replace("\0", "\\0"));
        }
    }
}
