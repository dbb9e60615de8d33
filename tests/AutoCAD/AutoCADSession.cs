using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using AutoCADHost;
using Rennetor.LiveLink.AutoCAD;
using Rennetor.LiveLink.AutoCAD.Bridge;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Tests.AutoCAD
{
    /// <summary>
    /// Each test starts as the example host does: the AutoCAD stand-in with the sample drawing
    /// open and the plug-in loaded from its entry; requests go to the 5.3 bridge.
    /// </summary>
    public abstract class AutoCADSession : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "acad-tests-" + Guid.NewGuid().ToString("N"));
        protected readonly LiveLinkApplication Plugin;
        protected readonly BridgeOperations Bridge;

        protected AutoCADSession()
        {
            Directory.CreateDirectory(Folder);
            // The filters are static in the bridge, so every test starts from the defaults.
            BridgeOperations._IsSpecifiedDocument = false;
            Plugin = Program.StartAutoCAD(Folder);
            Bridge = Plugin.Bridges.OfType<Bridge53>().Single();
            Bridge.setObjectTypeFilter(15);
        }

        /// <summary>A file the simulation side names, as a Windows path.</summary>
        protected string SimulationPath(string name)
        {
            return Path.Combine(Folder, name).Replace('/', '\\');
        }

        protected static Document ActiveDocument
        {
            get { return Application.DocumentManager.MdiActiveDocument; }
        }

        /// <summary>The entity of model space that the test picks.</summary>
        protected static T ModelSpaceEntity<T>(Func<T, bool> pick) where T : Entity
        {
            Database db = ActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                return space.Cast<ObjectId>().Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().First(pick);
            }
        }

        /// <summary>Waits for what a geometry export sends to the command line after it returns.</summary>
        protected static List<string> WaitForCommandLine(Document document)
        {
            for (int i = 0; i < 600 && document.CommandLine.Count == 0; i++)
                Thread.Sleep(50);
            lock (document.CommandLine)
                return document.CommandLine.ToList();
        }

        public void Dispose()
        {
            if (!Application.HasQuit)
                Plugin.Terminate();
            Directory.Delete(Folder, true);
        }
    }
}
