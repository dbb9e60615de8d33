using System.Collections.Generic;
using System.Linq;
using SolidEdgeFramework;

namespace Rennetor.SolidEdgeAddIn.CADParameters
{
    /// <summary>
    /// The variables of the active Solid Edge document and the ones the user selected for
    /// transfer. The selections of all documents (document name to variable names) form the
    /// parameter list handler, a framework type, so that versions loaded side by side can share it.
    /// </summary>
    public class SEParameterHandler : IParameterVersionHandler
    {
        private readonly Application _application;
        private Dictionary<string, List<string>> _parameterLists = new Dictionary<string, List<string>>();

        public SEParameterHandler(Application application)
        {
            _application = application;
        }

        public void SetActiveParameterListHandler(object activeParameterListHandler)
        {
            _parameterLists = (Dictionary<string, List<string>>)activeParameterListHandler;
        }

        public object GetParameterListHandler()
        {
            return _parameterLists;
        }

        public SolidEdgeDocument ActiveDocument
        {
            get { return _application.ActiveDocument as SolidEdgeDocument; }
        }

        /// <summary>A saved document is known by its path, an unsaved one by its name.</summary>
        private static string DocumentKey(SolidEdgeDocument document)
        {
            return document.FullName == "" ? document.Name : document.FullName;
        }

        /// <summary>All variables of the active document; empty when none is open.</summary>
        public List<Variable> GetParameters()
        {
            var document = ActiveDocument;
            return document == null ? new List<Variable>() : document.Variables.Cast<Variable>().ToList();
        }

        /// <summary>The names selected in the active document; empty when none are.</summary>
        public List<string> GetSelectedParameterNames()
        {
            var document = ActiveDocument;
            List<string> names;
            if (document == null || !_parameterLists.TryGetValue(DocumentKey(document), out names))
                return new List<string>();
            return names;
        }

        public void SetSelectedParameterNames(IEnumerable<string> names)
        {
            _parameterLists[DocumentKey(ActiveDocument)] = names.ToList();
        }

        /// <summary>
        /// The selected variables when names is null, else the named ones that the active document
        /// has, in the order given.
        /// </summary>
        public List<Variable> RetrieveParameterInfoListForCurrentDoc(string[] names)
        {
            var variables = GetParameters();
            return (names ?? GetSelectedParameterNames().ToArray())
                .Select(name => variables.FirstOrDefault(v => v.Name == name))
                .Where(v => v != null).ToList();
        }

        /// <summary>Sets the formula of the named variable; false when the document has none of that name.</summary>
        public bool UpdateParameter(string name, string formula)
        {
            var variable = GetParameters().FirstOrDefault(v => v.Name == name);
            if (variable == null)
                return false;
            variable.Formula = formula;
            return true;
        }
    }
}
