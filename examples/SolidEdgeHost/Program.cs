/*
 * Drives a Solid Edge session for the add-in from command-line words. Main picks the working
 * folder, applies any language setting, builds a SolidEdgeSession, prints its connection state and
 * buttons, passes each remaining argument to Run and then disconnects. Run handles register,
 * unregister, second and click itself and hands every other name to Request, which calls the
 * service method and prints the result, any exported file, the warning and a changed last error.
 * AnswerDialogs must be started before the blocking call, such as a session constructor or a
 * button click, so that its timer can tick inside the dialog's modal message loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Rennetor.Bidirectional.Base;
using SolidEdgeFramework;

namespace SolidEdgeHost
{
    /// <summary>
    /// Does Solid Edge's part for the add-in: opens the sample part in the Solid Edge stand-in,
    /// connects the add-in, runs the commands named on the command line, then disconnects it.
    /// Commands: language:lcid (the installation's language, taken before connecting), register,
    /// unregister, second (a second Solid Edge connects the add-in), click:tag[@environment] (a
    /// button of the RENNETOR command bar; a dialog it opens is answered with every item checked
    /// and OK), and the simulation side's requests as request[:arg,arg...], called on the
    /// service object as the service calls them (Mono's WCF has no named-pipe client).
    /// Usage: SolidEdgeHost [folder] command ...
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Error text of the previous request, so that an error repeated by later requests is
        /// printed once; it starts null, so the first non-empty error is always printed.
        /// </summary>
        private static string lastError;

        [STAThread]
        public static int Main(string[] args)
        {
            // The first argument is the folder only when it names an existing directory; otherwise
            // the temp path is used and that argument is run as a command.
            string folder = args.Length > 0 && Directory.Exists(args[0]) ? args[0] : Path.GetTempPath();
            // The add-in's log lines are trace lines.
            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(Console.Out));
            // Solid Edge's install data tells the language it was installed in.
            foreach (string language in args.Where(a => a.StartsWith("language:")))
                SEInstallDataLib.SEInstallDataClass.LanguageID = int.Parse(language.Substring(9));
            // Built after the language loop, because the install data's language is taken when the
            // add-in connects.
            var session = new SolidEdgeSession(folder);
            // Each button's environment comes from the first command bar whose controls contain
            // it; First throws if a button sits in no bar.
            Console.WriteLine("connected: locale {0}, add-in exposed: {1}, buttons: {2}", RallaVik.FlLocale.getLocale(),
                              session.AddIn.Object == session.Connected,
                              string.Join(", ", session.Buttons.Select(b => b.Caption + "@" + session.AddIn.CommandBars.First(c => c.Controls.Cast<object>().Contains(b)).Environment)));
            // Language arguments are skipped here, since they were applied before connecting.
            foreach (string command in args.Where(a => a != folder && !a.StartsWith("language:")))
                Run(session, command, folder, Console.Out);
            Disconnect(session, Console.Out);
            return 0;
        }

        public static void Disconnect(SolidEdgeSession session, TextWriter output)
        {
            session.Disconnect();
            output.WriteLine("disconnected");
        }

        public static void Run(SolidEdgeSession session, string command, string folder, TextWriter output)
        {
            int colon = command.IndexOf(':');
            string name = colon < 0 ? command : command.Substring(0, colon);
            // Example: "click:Rebuild@Assembly" gives name "click" and a = ["Rebuild@Assembly"];
            // without a colon, a is empty, so a command that reads a[0] throws.
            string[] a = colon < 0 ? new string[0] : command.Substring(colon + 1).Split(',');
            switch (name)
            {
                case "register":
                case "unregister":
                    SolidEdgeSession.Register(name == "register");
                    // The class registration key for the add-in type's GUID; after unregister it
                    // is usually gone, and "no key" is printed.
                    RegistryKey key = Registry.ClassesRoot.OpenSubKey("CLSID\\{" + SolidEdgeSession.AddInType.GUID + "}");
                    output.WriteLine("{0}: {1}", command, key == null ? "no key" : string.Join(", ", key.GetValueNames().Select(v => v + "=" + key.GetValue(v)).Concat(key.GetSubKeyNames())));
                    return;
                case "second":
                    // Started before the constructor, which blocks while a dialog it shows is
                    // modal; disposing the timer afterwards stops it waiting if no dialog came.
                    Timer answer = AnswerDialogs(output);
                    var second = new SolidEdgeSession(folder);
                    answer.Dispose();
                    output.Write("second: ");
                    Disconnect(second, output);
                    return;
                case "click":
                    string[] target = a[0].Split('@');
                    // The environment defaults to "Part", so "click:Tag" and "click:Tag@Part"
                    // press the same button.
                    CommandBarButton button = session.Button(target[0], target.Length > 1 ? target[1] : "Part");
                    // The using block disposes the timer once the click returns, whether or not a
                    // dialog was answered.
                    using (AnswerDialogs(output))
                        button.PerformClick();
                    output.WriteLine("{0}: clicked {1}", command, button.Caption);
                    return;
            }
            // Every name not handled above, including unknown ones, is passed on here.
            Request(session.Service, session.Application, name, a, folder, output);
        }

        private static void Request(BidirectionalBase service, SolidEdgeFramework.ApplicationClass application, string name, string[] a, string folder, TextWriter output)
        {
            string warning = "";
            object result;
            switch (name)
            {
                case "exportModel2": result = service.exportModel2(Path.Combine(folder, a[0])); break;
                case "exportModel3": result = service.exportModel3(Path.Combine(folder, a[0]), a.Length > 1 ? int.Parse(a[1]) : 0); break;
                case "getParameterInfo": result = service.getParameterInfo(a.Length > 0 ? a : null, ref warning); break;
                case "setEquations":
                    result = service.setEquations(a.Length, a.Select(e => e.Split('=')[0]).ToArray(), a.Select(e => e.Split('=')[1]).ToArray());
                    break;
                case "queryFeatureType": result = service.queryFeatureType(a[0]); break;
                case "getActiveDocument": result = service.getActiveDocument(a.Length > 0 ? int.Parse(a[0]) : 0); break;
                case "selectDocument": result = service.selectDocument(a.Length, a); break;
                case "openModel": result = service.openModel(Path.Combine(folder, a[0])); break;
                // Without an argument, an empty path is passed to the service.
                case "saveModel": result = service.saveModel(a.Length > 0 ? Path.Combine(folder, a[0]) : ""); break;
                case "close": result = service.close(); break;
                case "quit": service.quit(); result = "Solid Edge quit: " + application.HasQuit; break;
                case "setObjectTypeFilter": service.setObjectTypeFilter(int.Parse(a[0])); result = ""; break;
                case "setAssocFlags": service.setAssocFlags(int.Parse(a[0])); result = ""; break;
                case "getGeomUnit": result = service.getGeomUnit(int.Parse(a[0])); break;
                default: output.WriteLine("unknown command " + name); return;
            }
            var list = result as List<string>;
            // A string list prints as its count and items joined by " | "; other results print NUL
            // characters as the two characters \0.
            output.WriteLine("{0}: {1}", name, result == null ? "(null)" : list != null ? list.Count + " entries: " + string.Join(" | ", list) : result.ToString().Replace("\0", "\\0"));
            // For export requests, the file written to the folder is printed with each line
            // indented by four spaces.
            if (name.StartsWith("export") && File.Exists(Path.Combine(folder, a[0])))
                output.WriteLine("  {0}:\n    {1}", a[0], File.ReadAllText(Path.Combine(folder, a[0])).TrimEnd().Replace("\n", "\n    "));
            if (warning != "")
                output.WriteLine("  warning: {0}", warning);
            string error = service.getLastError() + "; details: " + service.getLastErrorDetails().Replace("\0", "\\0");
            // The text is exactly "; details: " when both parts are empty or null, so nothing
            // prints then, nor when it matches the previous request's error.
            if (error != "; details: " && error != lastError)
                output.WriteLine("  last error: {0}", error);
            lastError = error;
        }

        /// <summary>
        /// Plays the user for the next modal window: prints it, checks every item of its lists
        /// and presses its default button (OK). Disposing the timer returned stops waiting.
        /// </summary>
        public static Timer AnswerDialogs(TextWriter output)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Only modal forms are answered; a modeless window left open is ignored.
                Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (form == null)
                    return;
                // Disposed at the first dialog found, so each call answers one dialog only.
                timer.Dispose();
                output.WriteLine("  dialog \"{0}\": {1}", form.Text, DialogText(form));
                foreach (CheckedListBox list in Controls(form).OfType<CheckedListBox>())
                    for (int i = 0; i < list.Items.Count; i++)
                        list.SetItemChecked(i, true);
                // Without an accept button, Close ends the modal dialog, which returns Cancel.
                if (form.AcceptButton != null)
                    form.AcceptButton.PerformClick();
                else
                    form.Close();
            };
            timer.Start();
            return timer;
        }

        /// <summary>The message of a message box (Mono's draws it itself), else the labels and list items.</summary>
        public static string DialogText(Form form)
        {
            // A non-public instance field read by reflection; form types without it get null here
            // and fall back to their labels and list items.
            var message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (message != null)
                return (string)message.GetValue(form);
            return string.Join(" ", Controls(form).OfType<Label>().Select(l => l.Text)
                .Concat(Controls(form).OfType<CheckedListBox>().SelectMany(l => l.Items.Cast<object>().Select(i => i.ToString()))));
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            // Flattens the control tree depth first: each control is followed by all its
            // descendants.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }
    }
}
