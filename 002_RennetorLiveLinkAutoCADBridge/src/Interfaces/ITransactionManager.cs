using System.Collections.Generic;
using System.ComponentModel;

namespace Rennetor.LiveLink.AutoCAD.Interfaces
{
    /// <summary>
    /// What the bridge asks of AutoCAD. A change of LastError, LastErrorDetails or LastWarnings is
    /// announced through PropertyChanged with that property's name.
    /// </summary>
    public interface ITransactionManager : INotifyPropertyChanged
    {
        /// <returns>the files written: per body a .sat and a .txt, or the DWG copy and its
        /// selections file</returns>
        IEnumerable<string> GetGeometry(string assocFileName, bool assocFaces, bool assocEdges, bool assocVertices,
                                        bool objectTypeSolid, bool objectTypeSurface, bool objectTypeCurve, bool objectTypePoint);

        /// <returns>the drawing's parameters, or null when there are none</returns>
        IEnumerable<IParameterEntity> GetSelectedParameters(string[] names);
        void SetParameters(string[] names, string[] values);

        /// <returns>the active drawing's file, or "" when no drawing is open</returns>
        string GetFileName();
        string GetDocumentName();
        string GetLengthUnit();
        string GetAngularUnit();

        int OpenFile(string fileName);
        int SaveFile(string fileName);
        int CloseFile();
        void CloseProgram();

        bool IsDocumentOpen(string name, bool testMode);
        bool ActivateSpecifiedDocument(string name, bool testMode);

        string LastError { get; }
        string LastErrorDetails { get; }
        string LastWarnings { get; }
    }
}
