using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Rennetor.LiveLink.AutoCAD.Dwg
{
    /// <summary>
    /// AutoCAD's active document, its database and editor, and the synchronization context of
    /// AutoCAD's main thread, on which the document is locked and its transactions run.
    /// </summary>
    public static class Active
    {
        public static Document ActiveDocument
        {
            get { return Application.DocumentManager.MdiActiveDocument; }
        }

        public static Database Database
        {
            get { return ActiveDocument.Database; }
        }

        public static Editor Editor
        {
            get { return ActiveDocument.Editor; }
        }

        /// <summary>Set by the plug-in when AutoCAD starts it, on AutoCAD's main thread.</summary>
        public static SynchronizationContext SyncContext { get; set; }
    }
}
