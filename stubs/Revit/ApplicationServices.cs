// Stand-in for the Revit API (no package of it is served): attributes, exceptions and the
// application services that the Revit add-in (004-006) calls. It lets the add-in run outside Revit.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }
    public enum RegenerationOption { Manual }
    [AttributeUsage(AttributeTargets.Class)] public class TransactionAttribute : Attribute { public TransactionAttribute(TransactionMode mode) { Mode = mode; } public TransactionMode Mode { get; } }
    [AttributeUsage(AttributeTargets.Class)] public class RegenerationAttribute : Attribute { public RegenerationAttribute(RegenerationOption option) { } }
}

namespace Autodesk.Revit.Exceptions
{
    public class ArgumentException : System.ArgumentException { public ArgumentException(string message) : base(message) { } }
    public class InvalidOperationException : System.InvalidOperationException { public InvalidOperationException(string message) : base(message) { } }
}

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType { English_USA, German, Spanish, French, Italian, Dutch, Chinese_Simplified, Chinese_Traditional, Japanese, Korean, Russian, Czech, Polish, Hungarian, Brazilian_Portuguese, English_GB }
    public enum ProductType { Revit, MEP, Structure, Architecture }

    /// <summary>The application as an add-in sees it at start-up.</summary>
    public class ControlledApplication
    {
        public ControlledApplication(string versionNumber, LanguageType language)
        {
            VersionNumber = versionNumber;
            VersionName = "Revit " + versionNumber;
            Language = language;
        }
        public string VersionName { get; }
        public string VersionNumber { get; }
        public ProductType Product { get; } = ProductType.Revit;
        public LanguageType Language { get; }
        public Application Application { get; } = new Application();
    }

    /// <summary>Creates and opens documents; saved documents are kept by path and written as a file.</summary>
    public class Application
    {
        private readonly Dictionary<string, Autodesk.Revit.DB.Document> saved = new Dictionary<string, Autodesk.Revit.DB.Document>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The folder of the family templates (a host sets it).</summary>
        public string FamilyTemplatePath { get; set; } = string.Empty;

        public Autodesk.Revit.DB.Document NewProjectDocument() => new Autodesk.Revit.DB.Document(this, false);

        public Autodesk.Revit.DB.Document NewFamilyDocument(string templateFileName)
        {
            if (!File.Exists(templateFileName))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The family template does not exist: " + templateFileName);
            }
            return new Autodesk.Revit.DB.Document(this, true);
        }

        public Autodesk.Revit.DB.Document OpenBuildingComponentDocument(string fileName) => Open(fileName);

        public Autodesk.Revit.DB.Document OpenDocumentFile(string fileName) => Open(fileName);

        private Autodesk.Revit.DB.Document Open(string fileName)
        {
            Autodesk.Revit.DB.Document document;
            if (!File.Exists(fileName) || !saved.TryGetValue(Path.GetFullPath(fileName), out document))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("Cannot open " + fileName);
            }
            return document;
        }

        internal void Saved(string fileName, Autodesk.Revit.DB.Document document) => saved[Path.GetFullPath(fileName)] = document;
    }
}


namespace Autodesk.Revit.DB.Events
{
    /// <summary>Only here so that the namespace, which the add-in imports, exists.</summary>
    public class DocumentChangedEventArgs : EventArgs { }
}
