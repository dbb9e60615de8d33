using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Rennetor.LiveLink.AutoCAD.Bridge;
using Rennetor.LiveLink.AutoCAD.Dwg;
using Rennetor.LiveLink.AutoCAD.Interfaces;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

[assembly: ExtensionApplication(typeof(Rennetor.LiveLink.AutoCAD.LiveLinkApplication))]

namespace Rennetor.LiveLink.AutoCAD
{
    /// <summary>
    /// The LiveLink's entry that AutoCAD loads. It composes the bridges of every release (the MEF
    /// parts of the bridge assembly), each serving its named pipe, and answers their requests on
    /// the active drawing on AutoCAD's main thread.
    /// </summary>
    public class LiveLinkApplication : IExtensionApplication, ITransactionManager, IStateManager
    {
        private CompositionContainer _Container;
        private string _LastError = "";
        private string _LastErrorDetails = "";
        private string _LastWarnings = "";

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler ExternalModelProgramClose;

        public IList<BridgeOperations> Bridges { get; private set; }

        public void Initialize()
        {
            Active.SyncContext = SynchronizationContext.Current ?? new SynchronizationContext();
            Application.QuitWillStart += OnQuitWillStart;
            _Container = new CompositionContainer(new AssemblyCatalog(typeof(BridgeOperations).Assembly));
            _Container.ComposeExportedValue<ITransactionManager>(this);
            _Container.ComposeExportedValue<IStateManager>(this);
            Bridges = _Container.GetExportedValues<BridgeOperations>().ToList();
        }

        public void Terminate()
        {
            Application.QuitWillStart -= OnQuitWillStart;
            ExternalModelProgramClose?.Invoke(this, EventArgs.Empty);
            _Container.Dispose();
        }

        private void OnQuitWillStart(object sender, EventArgs e)
        {
            ExternalModelProgramClose?.Invoke(this, EventArgs.Empty);
        }

        public string LastError { get { return _LastError; } }
        public string LastErrorDetails { get { return _LastErrorDetails; } }
        public string LastWarnings { get { return _LastWarnings; } }

        private void SetError(string error, string details)
        {
            _LastError = error;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LastError"));
            _LastErrorDetails = details;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LastErrorDetails"));
        }

        /// <summary>Runs the work on AutoCAD's main thread; false, with the error set, when no drawing is open.</summary>
        private bool OnActiveDocument(Action<Document> work)
        {
            SetError("", "");
            Document document = Active.ActiveDocument;
            if (document == null)
            {
                SetError("No_document_open_in_AutoCAD", "");
                return false;
            }
            Active.SyncContext.Send(o => work(document), null);
            return true;
        }

        public IEnumerable<string> GetGeometry(string assocFileName, bool assocFaces, bool assocEdges, bool assocVertices,
                                               bool objectTypeSolid, bool objectTypeSurface, bool objectTypeCurve, bool objectTypePoint)
        {
            var files = new List<string>();
            OnActiveDocument(document =>
            {
                IGeometryExtractor extractor = new GeometryExtractor(document.Database, new DwgUnitResolver().GetAutoCadLinearUnit());
                try
                {
                    files = (List<string>)extractor.GetGeometry(assocFileName, assocFaces, assocEdges, assocVertices,
                                                                objectTypeSolid, objectTypeSurface, objectTypeCurve, objectTypePoint);
                    if (extractor.LastError != null)
                        SetError(extractor.LastError, "");
                }
                catch (System.Exception e)
                {
                    SetError("Export_failed", e.Message);
                }
            });
            return files;
        }

        /// <returns>the variables of the drawing's associative network, or null when it has none</returns>
        public IEnumerable<IParameterEntity> GetSelectedParameters(string[] names)
        {
            var parameters = new List<IParameterEntity>();
            OnActiveDocument(document =>
            {
                string unit = new DwgUnitResolver().GetAutoCadLinearUnit();
                document.Database.UsingAssociativeNetwork((transaction, ids) =>
                    parameters.AddRange(ids.OfType<AssocVariable>(transaction, OpenMode.ForRead)
                                           .Select(v => new ParameterEntity(v.Name, unit, v.Value))));
            });
            return parameters.Count == 0 ? null : parameters;
        }

        public void SetParameters(string[] names, string[] values)
        {
            OnActiveDocument(document => document.Database.UsingAssociativeNetwork((transaction, ids) =>
            {
                foreach (AssocVariable variable in ids.OfType<AssocVariable>(transaction, OpenMode.ForWrite))
                {
                    int i = Array.IndexOf(names, variable.Name);
                    if (i >= 0 && i < values.Length)
                        variable.Value = double.Parse(values[i], CultureInfo.InvariantCulture);
                }
            }));
        }

        public string GetFileName()
        {
            Document document = Active.ActiveDocument;
            return document == null ? "" : document.Database.Filename;
        }

        public string GetDocumentName()
        {
            Document document = Active.ActiveDocument;
            return document == null ? "" : Path.GetFileName(document.Name);
        }

        public string GetLengthUnit()
        {
            string unit = "";
            OnActiveDocument(document => unit = new DwgUnitResolver().GetAutoCadLinearUnit());
            return unit;
        }

        /// <summary>The unit AUNITS shows angles in: radians, grads, else degrees.</summary>
        public string GetAngularUnit()
        {
            int aunits = Convert.ToInt32(Application.GetSystemVariable("AUNITS"), CultureInfo.InvariantCulture);
            return aunits == 3 ? "rad" : aunits == 2 ? "grad" : "deg";
        }

        public int OpenFile(string fileName)
        {
            SetError("", "");
            if (ActivateSpecifiedDocument(fileName, false))
                return 1;
            try
            {
                Active.SyncContext.Send(o => Application.DocumentManager.Open(fileName, false), null);
                return 1;
            }
            catch (System.Exception e)
            {
                SetError("Open_model_failed", e.Message);
                return 0;
            }
        }

        /// <summary>Saves the active drawing to the file, or to its own file when none is given.</summary>
        public int SaveFile(string fileName)
        {
            return OnActiveDocument(document => document.Database.SaveAs(
                string.IsNullOrEmpty(fileName) ? document.Database.Filename : fileName, DwgVersion.Current)) ? 1 : 0;
        }

        public int CloseFile()
        {
            return OnActiveDocument(document => document.CloseAndDiscard()) ? 1 : 0;
        }

        public void CloseProgram()
        {
            Active.SyncContext.Send(o => Application.Quit(), null);
        }

        /// <summary>Matches the file name, or in test mode the document's name, ignoring case.</summary>
        private Document FindDocument(string name, bool testMode)
        {
            return Application.DocumentManager.Cast<Document>().FirstOrDefault(d => string.Equals(
                testMode ? Path.GetFileName(d.Name) : d.Database.Filename, name, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsDocumentOpen(string name, bool testMode)
        {
            return FindDocument(name, testMode) != null;
        }

        public bool ActivateSpecifiedDocument(string name, bool testMode)
        {
            Document document = FindDocument(name, testMode);
            if (document != null)
                Application.DocumentManager.MdiActiveDocument = document;
            return document != null;
        }
    }
}
