/*
 * Implements ICADTestRunner so a test harness can drive the add-in inside Inventor: opening and
 * closing part files, starting or opening model files, appending render statistics to a file, and
 * quitting. Work that touches the add-in's UI is marshalled onto the control's thread through
 * Invoke on the embedded tab control. Several interface members throw NotSupportedException. State
 * is shared with FileHandler through its static m_testPartFilename, which OpenMphSilent sets and
 * CloseCadFile clears. OpenCadFile and NewRennetorModel log instead of acting when ParentInvAddin
 * is null.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Rennetor.ComAddIn.AddIn.CommandHandling;
using Rennetor.ComAddIn.AddIn.Test;
using Rennetor.InventorOneWindowAddIn.FileHandling;
using Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging;
using Microsoft.Win32;

namespace Rennetor.InventorOneWindowAddIn
{
    internal class InventorTestRunner : ICADTestRunner
    {
        private CommandsHandler m_commandsHandler;

        private Inventor.Application m_inventorApplication;

        internal ILogHandler LogHandler { get; set; }

        public OneWindowAddin ParentInvAddin { get; set; }
        public bool AutomaticTest { get; set; }

        /// <summary>
        /// Empty means the registry has not been read yet. After the first ExportRenderStats call
        /// it holds either the path or "NotFound", and either value is kept for later calls.
        /// </summary>
        private string RenderCountLogPath = "";
        private EmbeddedControlsHandler m_embeddedControlsHandler;

        internal InventorTestRunner(Inventor.Application inventorApplication,
            CommandsHandler commandsHandler,
            EmbeddedControlsHandler embeddedControlHandler,
            ILogHandler logHandler)
        {
            m_commandsHandler = commandsHandler;
            m_inventorApplication = inventorApplication;
            m_embeddedControlsHandler = embeddedControlHandler;
            LogHandler = logHandler;
        }

        #region ICADTestRunner Members

        public void SaveMenuClick(string mphFilePathIfSaveAsDisplayed)
        {
            throw new NotSupportedException();
        }

        public void OpenCadFile(string cadFile)
        {
            if (ParentInvAddin != null)
            {
                m_inventorApplication.Documents.Open(cadFile, true);
                // Called right after Documents.Open, so the add-in runs with the just-opened
                // document available.
                ParentInvAddin.SetModelingDocument();
            }
            else
            {
                LogHandler.Log("this.ParentInvAddin == null in InverntorTestRunner");
            }
        }

        public void CloseCadFile(string cadFile)
        {

            // Invoke blocks until the command has run on the control's thread, so the dirty flag
            // is cleared before the environment is left and the document is closed.
            m_embeddedControlsHandler.OptionalViewsTabControl.Invoke(new MethodInvoker(
                    delegate
                    {
                        m_commandsHandler.ExecuteCommandAction("clear_mph_dirty_flag");
                    }
                ));
            

            // A name with no extension gets ".ipt", so "bracket" becomes "bracket.ipt".
            // OpenMphSilent applies the same rule.
            if (!Path.HasExtension(cadFile))
            {
                cadFile += ".ipt";
            }

            FileHandler.m_testPartFilename = "";

            ParentInvAddin.m_ribbonHandler.DeactivateAnalyzeEnvironment();
            // Waits a fixed two seconds after leaving the analyze environment before searching the
            // open documents.
            System.Threading.Thread.Sleep(2000);
            // The first pass matches the full path. The second pass compares display names with
            // the file-name part, so "C:\parts\bracket.ipt" matches a document shown as
            // "bracket.ipt". Only the first match is closed, with Dirty cleared and Close(true)
            // skipping the save.
            foreach (Inventor._Document doc in m_inventorApplication.Documents)
            {
                if (doc.FullDocumentName == cadFile)
                {
                    doc.Dirty = false;
                    doc.Close(true);
                    return;
                }
            }
            foreach (Inventor._Document doc in m_inventorApplication.Documents)
            {
                if(doc.DisplayName == Path.GetFileName(cadFile))
                {
                    doc.Dirty = false;
                    doc.Close(true);
                    return;
                }
            }
            // If no document matches, the call only logs; it does not throw.
            LogHandler.Log("Could not find requested CadFile to be closed - fullDocumentName: " + cadFile);
        }

        public void SaveCadFile(string cadFile)
        {
            throw new NotSupportedException();
        }

        public void NewRennetorModel()
        {
            if (ParentInvAddin != null)
            {
                m_embeddedControlsHandler.OptionalViewsTabControl.Invoke(new MethodInvoker(
                        delegate
                        {
                            m_commandsHandler.ExecuteCommandAction("new");
                        }
                    ));
            }
            else
            {
                LogHandler.Log("this.ParentInvAddin == null in InverntorTestRunner");
            }
        }

        public void OpenRennetorModel()
        {
            throw new NotSupportedException();
        }

        public void SelectToolbarButton(string button)
        {
            throw new NotSupportedException();
        }

        public void ExtractEmbeddedFile(string mphFilePath, string fileName, string saveDataFolder, string extractFolder)
        {
            throw new NotSupportedException();
        }

        public void OpenMph(string mphFilePath)
        {
            try
            {
                m_embeddedControlsHandler.OptionalViewsTabControl.Invoke(new MethodInvoker(
                        delegate
                        {
                            // An exception thrown inside the delegate comes back out of Invoke to
                            // the catch below, where it is logged and not rethrown.
                            FileHandler.OpenMphFile(mphFilePath, false, false);
                        }
                    ));
            }
            catch (Exception ex)
            {
                LogHandler.Log("Error while performing Testcall: openMph");
                LogHandler.LogException(ex);
            }
        }

        public void OpenMphSilent(string mphFilePath, string partPath)
        {

            if (!Path.HasExtension(partPath))
            {
                partPath += ".ipt";
            }

            // The analyze environment is activated and the test part name is stored before the
            // model file is opened, so both are in place while the open runs.
            ParentInvAddin.m_ribbonHandler.ActivateAnalyzeEnvironment();
            try
            {
                FileHandler.m_testPartFilename = partPath;

                m_embeddedControlsHandler.OptionalViewsTabControl.Invoke(new MethodInvoker(
                        delegate
                        {
                            FileHandler.OpenMphFile(mphFilePath, false, false);
                        }
                    ));
            }
            catch (Exception ex)
            {
                LogHandler.Log("Error while performing Testcall: openMphSilent");
                LogHandler.LogException(ex);
            }
        }

        public void SaveMph(string mphFilePath)
        {
            throw new NotSupportedException();
        }

        public void ExportRenderStats()
        {
            if (RenderCountLogPath == "")
            {
				// Registry.GetValue returns null when the key is missing and the default when only
				// the value is missing, and the ?? turns both cases into "NotFound".
				RenderCountLogPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Rennetor", "invOWrenderCountLogPath", "NotFound") ?? "NotFound";
            }

            if (RenderCountLogPath == "NotFound")
            {
                LogHandler.Log("HKEY_LOCAL_MACHINE\\SOFTWARE\\Rennetor\\invOWrenderCountLogPath not found in registry no renderstats will be saved");
                return;
            }

            string renderStatsFromAllModells = ParentInvAddin.m_graphicsHandler.GetCurrentPlotInformation();

            try
            {
                // Opens the file in append mode, so each call adds the current plot information
                // after earlier runs. Only IOException is caught.
                using (StreamWriter writer = new StreamWriter(RenderCountLogPath, true))
                {
                    writer.WriteLine(renderStatsFromAllModells);
                }
            }
            catch (IOException ex)
            {
                LogHandler.LogException(ex);
            }

        }

        public void ExitCad()
        {
            System.Diagnostics.Trace.WriteLine("*-+*-+ in ExitCad");

            // Outside automatic test mode the call only writes the trace line.
            if (!AutomaticTest)
            {
                return;
            }
            // The add-in is deactivated before Inventor is told to quit.
            this.ParentInvAddin.Deactivate();
            m_inventorApplication.Quit();

        }

        #endregion
    }
}
