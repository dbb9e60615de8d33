/*
 * Drives the one-window add-in inside a test Inventor session through Run commands: ribbon clicks,
 * selections, hides and test-runner commands. The tests check the effects through the session's
 * application (progress bars, documents, views and quitting), through the link's Service, through
 * the log file the registry names, and through the add-in's desktop lookup. A few tests build the
 * add-in's helpers directly against App.
 */
using System;
using System.IO;
using System.Linq;
using Cadcontext;
using Inventor;
using Microsoft.Win32;
using MineLia;
using Rennetor.Bidirectional.Base;
using Rennetor.CadInterface.Selections;
using Rennetor.InventorOneWindowAddIn.Desktop;
using Rennetor.InventorOneWindowAddIn.Graphics;
using Tests.MineLia;
using Xunit;

namespace Tests.Inventor
{
    public class OneWindowTests : InventorSession
    {
        [Fact]
        public void AnalyzeShowsProgressAndHandsHiddenBodiesToTheLink()
        {
            Open("Bracket.ipt");
            // Hiding B2 leaves one of the two bodies hidden, and analyze must still pass it on.
            Run("hide:B2");

            Run("click:Rennetor:OneWindow:Analyze");

            ProgressBar bar = App.LastProgressBar;
            // The progress bar ran to 100 and was closed when analyze ended.
            Assert.Equal(100, bar.Progress);
            Assert.True(bar.IsClosed);
            // Both bodies are exported, the hidden one included.
            Assert.Equal(2, Service.exportModel3(File("ids.txt"), 0).Count);
        }

        [Fact]
        public void TheLinksSelectionChangeIsTakenOnce()
        {
            Open("Bracket.ipt");
            Run("select:B1F1");
            Run("click:Rennetor:LiveLink:CreateSelection");
            // Creating a selection raises the selection-changed flag.
            Assert.True(SelectionUI.SelectionsChanged);

            Run("click:Rennetor:OneWindow:Analyze");

            // Analyze cleared the flag, so the same change is taken only once.
            Assert.False(SelectionUI.SelectionsChanged);
        }

        [Fact]
        public void TestRunnerOpensAndClosesCadFiles()
        {
            Open("Bracket.ipt");

            Run("test:OpenCadFile,Frame.iam");
            // The active document string begins with the file's full path followed by a NUL
            // separator.
            Assert.StartsWith(File("Frame.iam") + "\0", Service.getActiveDocument(1));
            Run("test:CloseCadFile,Frame.iam");

            // Closing removes Frame.iam and leaves Bracket.ipt as the active document.
            Assert.DoesNotContain(App.Documents.Cast<Document>(), d => d.DisplayName == "Frame.iam");
            Assert.Equal("Bracket.ipt", App.ActiveDocument.DisplayName);
        }

        [Fact]
        public void SilentOpenOpensThePartAsTheModellingDocument()
        {
            // The silent open of model.mph, with Bracket as the part name, opens Bracket.ipt
            // without an earlier Open.
            Run("test:OpenMphSilent,model.mph,Bracket");

            Assert.Equal("Bracket.ipt", App.ActiveDocument.DisplayName);
            Assert.StartsWith(File("Bracket.ipt") + "\0", Service.getActiveDocument(1));
        }

        [Fact]
        public void RenderStatsAreAppendedWhereTheRegistryPoints()
        {
            Open("Bracket.ipt");
            Run("test:OpenCadFile,Bracket.ipt");
            string log = File("render.log");
            // The log path comes from this registry value, which is set only while the exports
            // run.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Rennetor", "invOWrenderCountLogPath", log);
            try
            {
                Run("test:ExportRenderStats");
                Run("test:ExportRenderStats");
            }
            finally
            {
                // Removed in finally so later tests see no log path.
                Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rennetor", true).DeleteValue("invOWrenderCountLogPath");
            }

            // Each export appends one identical line, so two exports give two copies of the same
            // stats.
            Assert.Equal(new[] { "Bracket.ipt: 0 client graphics, 0 graphics data sets, 2 bodies" }, System.IO.File.ReadAllLines(log).Distinct());
            Assert.Equal(2, System.IO.File.ReadAllLines(log).Length);
        }

        [Fact]
        public void ExitCadQuitsOnlyInAutomaticTests()
        {
            Run("test:ExitCad");
            // Without the automatic-test flag, the command leaves the application running.
            Assert.False(App.HasQuit);

            ((Rennetor.InventorOneWindowAddIn.InventorTestRunner)InventorHost.Program.OneWindow(App).TestRunner).AutomaticTest = true;
            Run("test:ExitCad");

            Assert.True(App.HasQuit);
        }

        [Fact]
        public void TheDesktopIsLookedForInTheAddInsInstallationAtEachClick()
        {
            // Where the link's installation is (the first folder above it with plugins and lib),
            // not where cs.root points (the tests' installation).
            string desktop = Path.Combine(Path.GetDirectoryName(typeof(BidirectionalBase).Assembly.Location), "bin", "IxteTia.exe");

            // Both clicks fail for the same missing file, so the path is looked up on each click.
            Assert.Equal(desktop, Assert.Throws<FileNotFoundException>(() => Run("click:Rennetor:OneWindow:Desktop")).FileName);
            Assert.Equal(desktop, Assert.Throws<FileNotFoundException>(() => Run("click:Rennetor:OneWindow:Desktop")).FileName);
        }

        [Fact]
        public void TheDesktopsGraphicsRepaintInventorsActiveView()
        {
            Open("Bracket.ipt");
            // The renderer message handler is installed before the context is made and before the
            // notification is handled.
            CadServiceProvider.CreateInstance(new RendererMessageHandler());
            var context = new CadContext3D("", "inventor", new InventorCadCallback(InventorHost.Program.OneWindow(App)));

            CadServiceProvider.GetInstance().HandleLocalRendererMessage(new CadContext3DTests.Notification());
            context.Dispose();

            // The renderer's notification, then the context's release.
            Assert.Equal(2, App.ActiveView.Updates);
        }

        [Fact]
        public void AProgressBarNeedsARange()
        {
            var handler = new Rennetor.InventorOneWindowAddIn.InventorProgressBarHandler(App);

            // A range whose start equals its end is rejected.
            Assert.Throws<ArgumentOutOfRangeException>(() => handler.StartProgressBar(5, 5, "t"));
            handler.StartProgressBar(0, 200, "t");
            handler.UpdateProgressValue(50);
            // A value of 50 on a 0 to 200 range is 25 percent, as the bar shows.
            Assert.Equal(25, App.LastProgressBar.Progress);
        }
    }
}
