using System;
using System.IO;
using System.Linq;
using Inventor;
using InventorHost;
using Rennetor.Bidirectional.Base;
using Tests.RallaVik;

namespace Tests.Inventor
{
    /// <summary>
    /// Each test starts as the example host does: the Inventor stand-in with the sample part and
    /// assembly in a folder of its own and both add-ins activated from their entry classes.
    /// </summary>
    public abstract class InventorSession : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "inventor-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly Application App;

        protected InventorSession()
        {
            string root = TestInstall.Root;
            // The link finds its installation as the first folder above its assembly (or the bridge
            // base's) with "plugins" and "lib", and its icons beside it; the test host may run each
            // assembly from a shadow copy of its own.
            string linkFolder = Path.GetDirectoryName(typeof(Rennetor.CadInterface.InventorInterface).Assembly.Location);
            foreach (string folder in new[] { linkFolder, Path.GetDirectoryName(typeof(BidirectionalBase).Assembly.Location) })
            {
                Directory.CreateDirectory(Path.Combine(folder, "plugins"));
                Directory.CreateDirectory(Path.Combine(folder, "lib"));
            }
            Directory.CreateDirectory(Path.Combine(linkFolder, "Resources"));
            foreach (string icon in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources")))
                System.IO.File.Copy(icon, Path.Combine(linkFolder, "Resources", Path.GetFileName(icon)), true);
            Directory.CreateDirectory(Folder);
            App = Program.StartInventor(Folder);
        }

        protected BidirectionalBase Service
        {
            get { return Program.Service(App); }
        }

        protected Document Open(string name)
        {
            Document doc = App.Documents.Open(Path.Combine(Folder, name));
            Program.Idle();
            return doc;
        }

        /// <summary>Runs the example's command and returns what it printed.</summary>
        protected string Run(string command)
        {
            var output = new StringWriter();
            Program.Run(App, command, Folder, output);
            return output.ToString();
        }

        protected string File(string name)
        {
            return Path.Combine(Folder, name);
        }

        public void Dispose()
        {
            if (!App.HasQuit)
            {
                App.Quit();
            }
            Directory.Delete(Folder, true);
        }
    }
}
