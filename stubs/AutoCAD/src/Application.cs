// Stand-in for AutoCAD's application, documents and editor (a plain replacement, not AutoCAD).
// Application.Reset starts a fresh session; the drawings are opened from files that
// Database.SaveAs wrote. Commands sent to a document's command line are recorded, not run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class DocumentLock : IDisposable
    {
        /// <summary>
        /// Disposing does nothing here, unlike AutoCAD, where it releases the lock that
        /// LockDocument took.
        /// </summary>
        public void Dispose() { }
    }

    public class Document
    {
        internal Document(Database database, string name)
        {
            Database = database;
            Name = name;
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public string Name { get; }
        public Editor Editor { get; }

        /// <summary>What was sent to the command line, in order.</summary>
        public List<string> CommandLine { get; } = new List<string>();

        public DocumentLock LockDocument() { return new DocumentLock(); }

        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            lock (CommandLine)
                CommandLine.Add(command);
        }

        public void CloseAndDiscard() { Core.Application.DocumentManager.Remove(this); }
    }

    public class DocumentCollection : IEnumerable
    {
        private readonly List<Document> documents = new List<Document>();

        public Document MdiActiveDocument { get; set; }
        public int Count { get { return documents.Count; } }

        /// <summary>Opens a drawing that Database.SaveAs wrote, and makes it the active document.</summary>
        public Document Open(string fileName, bool forReadOnly)
        {
            // forReadOnly is ignored in this stub, while AutoCAD opens the drawing read-only when
            // it is true.
            var document = new Document(Database.Read(fileName), fileName);
            documents.Add(document);
            MdiActiveDocument = document;
            return document;
        }

        internal void Remove(Document document)
        {
            documents.Remove(document);
            if (MdiActiveDocument == document)
                MdiActiveDocument = documents.LastOrDefault();
        }

        public IEnumerator GetEnumerator() { return documents.GetEnumerator(); }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        private static Dictionary<string, object> variables;

        static Application() { Reset(); }

        public static DocumentCollection DocumentManager { get; private set; }

        /// <summary>True once Quit was called.</summary>
        public static bool HasQuit { get; private set; }

        public static event EventHandler QuitWillStart;

        /// <summary>Starts a fresh session of the stand-in: no documents, default system variables.</summary>
        public static void Reset()
        {
            DocumentManager = new DocumentCollection();
            variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "INSUNITSDEFTARGET", (short)0 }, { "AUNITS", (short)0 } };
            HasQuit = false;
            QuitWillStart = null;
        }

        /// <summary>
        /// Only the variables Reset seeds or SetSystemVariable stored are known here, and any name
        /// is accepted on set, while AutoCAD has its full set of variables and rejects unknown
        /// names.
        /// </summary>
        public static object GetSystemVariable(string name) { return variables[name]; }
        public static void SetSystemVariable(string name, object value) { variables[name] = value; }

        public static void Quit()
        {
            QuitWillStart?.Invoke(null, EventArgs.Empty);
            foreach (Document document in DocumentManager.Cast<Document>().ToList())
                document.CloseAndDiscard();
            HasQuit = true;
        }
    }
}

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { OK = 5100, Error = -5001, Cancel = -5002, None = 5000 }

    public class SelectionSet
    {
        private readonly ObjectId[] ids;
        internal SelectionSet(ObjectId[] ids) { this.ids = ids; }
        public int Count { get { return ids.Length; } }
        public ObjectId[] GetObjectIds() { return (ObjectId[])ids.Clone(); }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class Editor
    {
        private readonly ApplicationServices.Document document;
        internal Editor(ApplicationServices.Document document) { this.document = document; }

        /// <summary>Selects every entity of the current space; an empty space is an error.</summary>
        public PromptSelectionResult SelectAll()
        {
            Database database = document.Database;
            var space = (BlockTableRecord)database.CurrentSpaceId.Object;
            ObjectId[] ids = space.Cast<ObjectId>().ToArray();
            return ids.Length == 0
                ? new PromptSelectionResult(PromptStatus.Error, null)
                : new PromptSelectionResult(PromptStatus.OK, new SelectionSet(ids));
        }
    }
}
