/*
 * Suppresses Revit dialogs during automated tests and supplies a test project file. The
 * constructor subscribes a DialogBoxShowing handler that cancels dialogs only while TestMode is
 * set. ExtractDummyTestFile copies an embedded .rvt into the export folder on first use.
 */
namespace RENNETOR.LiveLink.Revit.TestIntegration
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Autodesk.Revit.DB.Events;
    using Autodesk.Revit.UI;
    using RENNETOR.LiveLink.Revit.Interfaces;
    using Autodesk.Revit.UI.Events;
    public class TestAutomation
    {
        UIApplication uiapp;
        public ILogger Logger{get;set;}
        public bool TestMode { get; set; }

        public TestAutomation(UIApplication uiapp, ILogger logger)
        {
            this.uiapp = uiapp;
            Logger = logger;
            InitializeForTests();
        }

        public void InitializeForTests()
        {
            Logger.Log("InitializeForTests()");
            // Each call adds another subscription, and the constructor already calls this once.
            uiapp.DialogBoxShowing += uiApplication_DialogBoxShowing;
        }

        void uiApplication_DialogBoxShowing(object sender, DialogBoxShowingEventArgs e)
        {
            // Non-cancellable dialogs are still shown, even in test mode.
            if(TestMode && e.Cancellable)
            {
                Logger.Log("Canceling DialogBoxShowing for dialog with dialog id "+e.DialogId);
                e.Cancel();
            }
        }
        public string ExtractDummyTestFile()
        {
            string fileName = "rennetor_test_dummy_project.rvt";
            String filePath = Path.Combine(LiveLinkForRevitUtils.SynchronizationOptions.ExportFolder,fileName);
            // An existing file is returned as is, without comparing it to the embedded resource.
            if(File.Exists(filePath))
            {
                return filePath;
            }
            string[] allResourceNames =
                Assembly.GetExecutingAssembly().GetManifestResourceNames();
            // Matches by suffix because manifest resource names carry a namespace prefix, and the
            // first match wins.
            string resourceName = allResourceNames.Where(n => n.EndsWith(fileName)).FirstOrDefault();
            if(!string.IsNullOrWhiteSpace(resourceName))
            {
                using (Stream stream = Assembly.GetExecutingAssembly().
                       GetManifestResourceStream(resourceName))
                {
                    using (var file = File.Create(filePath))
                    {
                        stream.CopyTo(file);
                    }
                }
            }
            // The path is returned even when no resource matched, in which case nothing exists at
            // that path.
            return filePath;
        }
    }
}
