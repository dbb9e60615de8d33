/*
 * Drives JavaBridgeCommandManager in local mode against a fake installation built in a temporary
 * directory. The constructor writes a settings file and a shell script under the back-end
 * executable's name, then points the cs.root property at that directory; Dispose puts the property
 * back and deletes the directory. The test creates the manager, reads the arguments the script
 * recorded and runs a few commands through it. After exit and disposal, it checks that the
 * back-end process is gone and that no errors were reported.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.JavaCommunication;
using Xunit;

namespace Tests.Communication
{
    /// <summary>
    /// The desktop's local mode on an installation whose local back end is a script that records
    /// its process id and arguments, then runs the server stand-in as a local back end on the
    /// port it was given.
    /// </summary>
    public class JavaBridgeCommandManagerTests : IDisposable
    {
        /// <summary>
        /// A new directory for each test instance, so runs never share the recorded "started" file.
        /// </summary>
        private readonly string install = Path.Combine(Path.GetTempPath(), "rennetor-local-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overrides cs.root, so that Dispose can restore it, or clear
        /// it if it was unset.
        /// </summary>
        private readonly string root = SystemUtil.GetProperty("cs.root");

        public JavaBridgeCommandManagerTests()
        {
            string bin = Path.Combine(install, "bin", SystemUtil.GetArch());
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(install, "settings.json"), "{\"users\": {}, \"local\": \"alice\", \"preferences\": {}}");
            string backEnd = Path.Combine(bin, "rennetorbackend.exe");
            File.WriteAllText(backEnd, "#!/bin/sh\necho $$ \"$@\" > '" + install + "/started'\n"
                + "while [ $# -gt 1 ]; do [ \"$1\" = -port ] && port=$2; shift; done\n"
                + "exec dotnet '" + ServerStandIn.Program + "' $port '" + install + "/settings.json'\n");
            // File.WriteAllText sets no execute bit, so without this the script could not be
            // started.
            Process.Start("chmod", "+x " + backEnd).WaitForExit();
            SystemUtil.SetProperty("cs.root", install);
        }

        public void Dispose()
        {
            if (root == null)
                SystemUtil.ClearProperty("cs.root");
            else
                SystemUtil.SetProperty("cs.root", root);
            Directory.Delete(install, true);
        }

        [Fact]
        public void TheLocalBackEndIsStartedServesTheDesktopAndEndsWithIt()
        {
            var errors = new RecordingErrorHandler();
            var manager = new JavaBridgeCommandManager(new ICommandAnswerHandler[0], new IClientBlocker[] { new CommonClientBlocker() }, errors, true, new List<string> { "-Xmx2g", "-Dfile.encoding=UTF-8" });
            manager.Server = null;
            // Field 0 is the script's pid, fields 1 and 2 are the JVM options, field 3 is -port
            // and field 4 its value, which puts -devplugins at index 5.
            string[] started = File.ReadAllText(Path.Combine(install, "started")).Trim().Split(' ');
            Assert.Equal(new[] { "-Xmx2g", "-Dfile.encoding=UTF-8", "-port" }, started.Skip(1).Take(3));
            Assert.Equal("-devplugins", started[5]);

            Assert.Null(manager.RunAndWait(new ConnectCommand()).Error);
            // Served without signing in, as the desktop's own back end.
            Assert.Null(manager.RunAndWait(new InitializeSystemPropertiesCommand()).Error);
            manager.RunAndWait(new ExitCommand());
            manager.Dispose();

            // GetProcessById throws ArgumentException when no process has that id, which shows the
            // back end ended with the manager.
            Assert.Throws<ArgumentException>(() => Process.GetProcessById(int.Parse(started[0])));
            Assert.Empty(errors.CommunicationErrors);
            Assert.Empty(errors.Refusals);
        }
    }
}
