using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using Rennetor.CadInterface.UserControls;

namespace Rennetor.CadInterface.CADParameters
{
    /// <summary>
    /// The parameters chosen for transfer, per document (by full file name), and their copy in
    /// the document's attributes. Parameters of an assembly's components have long names,
    /// "d0.Part1.ipt" (see NameResolver).
    /// </summary>
    public class InventorParameterhandler : CADParameterHandler
    {
        private const string AttributeSetName = "RennetorParameterList";
        private const string AttributeName = "Parameters";
        private const char Separator = '§';

        private readonly Inventor.Application m_inventorApplication;
        private Dictionary<string, List<string>> m_parameterLists = new Dictionary<string, List<string>>();

        public InventorParameterhandler(Inventor.Application inventorApplication)
        {
            m_inventorApplication = inventorApplication;
        }

        /// <summary>
        /// One-window: another handler's lists become this one's.
        /// </summary>
        public void SetActiveParameterListHandler(object activeParameterListHandler)
        {
            InventorParameterhandler other = activeParameterListHandler as InventorParameterhandler;
            if (other != null)
            {
                m_parameterLists = other.m_parameterLists;
            }
        }

        /// <summary>
        /// The chosen names for the document; empty when none were chosen.
        /// </summary>
        public List<string> RetrieveParameterList(string fullDocumentName)
        {
            List<string> list;
            return m_parameterLists.TryGetValue(fullDocumentName, out list) ? new List<string>(list) : new List<string>();
        }

        /// <summary>
        /// The chosen names for the active document.
        /// </summary>
        public void SetParameterList(List<string> names)
        {
            m_parameterLists[m_inventorApplication.ActiveDocument.FullFileName] = new List<string>(names);
        }

        public void ClearParameterList(string fullDocumentName)
        {
            m_parameterLists.Remove(fullDocumentName);
        }

        public void CopyParameterList(string fromDocumentName, string toDocumentName)
        {
            m_parameterLists[toDocumentName] = RetrieveParameterList(fromDocumentName);
        }

        /// <summary>
        /// Same names in the same order.
        /// </summary>
        public bool ParameterListEquals(List<string> first, List<string> second)
        {
            return first.SequenceEqual(second);
        }

        /// <summary>
        /// The list kept in the active document's attributes; empty when it holds none.
        /// </summary>
        public List<string> GetParameterListFromInventorFile()
        {
            AttributeSets sets = m_inventorApplication.ActiveDocument.AttributeSets;
            if (!sets.NameIsUsed(AttributeSetName) || !sets[AttributeSetName].NameIsUsed(AttributeName))
            {
                return new List<string>();
            }
            string stored = (string)sets[AttributeSetName][AttributeName].Value;
            return stored.Length == 0 ? new List<string>() : stored.Split(Separator).ToList();
        }

        public void SaveParameterListInInventorFile()
        {
            Document doc = m_inventorApplication.ActiveDocument;
            RemoveParameterListFromInventorFile();
            doc.AttributeSets.Add(AttributeSetName).Add(AttributeName, ValueTypeEnum.kStringType,
                                                        string.Join(Separator.ToString(), RetrieveParameterList(doc.FullFileName)));
        }

        public void RemoveParameterListFromInventorFile()
        {
            AttributeSets sets = m_inventorApplication.ActiveDocument.AttributeSets;
            if (sets.NameIsUsed(AttributeSetName))
            {
                sets[AttributeSetName].Delete();
            }
        }

        /// <summary>
        /// The opened document's stored list becomes its chosen list.
        /// </summary>
        public void LoadParameterListFromInventorFile()
        {
            Document doc = m_inventorApplication.ActiveDocument;
            if (doc == null)
            {
                return;
            }
            List<string> stored = GetParameterListFromInventorFile();
            if (stored.Count != 0)
            {
                m_parameterLists[doc.FullFileName] = stored;
            }
        }

        /// <summary>
        /// Fills the dialog's table with every parameter of the active document and of the
        /// documents it places; the chosen ones are ticked.
        /// </summary>
        public void PopulateTable(ParamTreeDataGridView table)
        {
            Document doc = m_inventorApplication.ActiveDocument;
            List<string> chosen = RetrieveParameterList(doc.FullFileName);
            foreach (KeyValuePair<string, Parameter> entry in AllParameters(doc))
            {
                table.AddParameter(chosen.Contains(entry.Key), entry.Key, entry.Value.Units, entry.Value.Expression);
            }
        }

        /// <summary>
        /// The chosen parameters of the active document.
        /// </summary>
        public List<ParameterWrapper> RetrieveParameterInfoListForCurrentDoc()
        {
            return RetrieveParameterInfoListForCurrentDoc(RetrieveParameterList(m_inventorApplication.ActiveDocument.FullFileName).ToArray(), false);
        }

        /// <summary>
        /// The named parameters of the active document that exist; with onlySelected, only those
        /// also chosen for transfer.
        /// </summary>
        public List<ParameterWrapper> RetrieveParameterInfoListForCurrentDoc(string[] names, bool onlySelected)
        {
            Document doc = m_inventorApplication.ActiveDocument;
            List<string> chosen = RetrieveParameterList(doc.FullFileName);
            List<ParameterWrapper> result = new List<ParameterWrapper>();
            foreach (string name in names)
            {
                if (onlySelected && !chosen.Contains(name))
                {
                    continue;
                }
                Parameter parameter = FindParameter(doc, name);
                if (parameter != null)
                {
                    result.Add(new ParameterWrapper { Name = name, Unit = parameter.Units, Value = ValueOf(parameter) });
                }
            }
            return result;
        }

        /// <summary>
        /// The parameter that the (short or long) name gives in the document; null if none.
        /// </summary>
        public static Parameter FindParameter(Document doc, string name)
        {
            IParameterNameResolver resolver = new NameResolver();
            Document owner = doc;
            if (resolver.IsLongParameterName(name))
            {
                if (!resolver.IsTopLevelDocumentParameter(doc.DisplayName, name))
                {
                    owner = Components(doc).FirstOrDefault(d => d.DisplayName == resolver.ExtractDocumentName(name));
                    if (owner == null)
                    {
                        return null;
                    }
                }
                name = resolver.ExtractShortParameterName(name);
            }
            foreach (Parameter p in Definition(owner).Parameters)
            {
                if (p.Name == name)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// The expression without its unit: "10 mm" gives "10".
        /// </summary>
        private static string ValueOf(Parameter parameter)
        {
            string expression = parameter.Expression.Trim();
            string suffix = " " + parameter.Units;
            return expression.EndsWith(suffix) ? expression.Substring(0, expression.Length - suffix.Length) : expression;
        }

        /// <summary>
        /// The document's own parameters by name, then those of the documents it places by long
        /// name.
        /// </summary>
        private static Dictionary<string, Parameter> AllParameters(Document doc)
        {
            Dictionary<string, Parameter> all = new Dictionary<string, Parameter>();
            foreach (Parameter p in Definition(doc).Parameters)
            {
                all[p.Name] = p;
            }
            foreach (Document component in Components(doc))
            {
                foreach (Parameter p in Definition(component).Parameters)
                {
                    all[p.Name + "." + component.DisplayName] = p;
                }
            }
            return all;
        }

        /// <summary>
        /// The part documents that an assembly places, once each.
        /// </summary>
        private static IEnumerable<Document> Components(Document doc)
        {
            AssemblyDocument assembly = doc as AssemblyDocument;
            if (assembly == null)
            {
                return new Document[0];
            }
            List<Document> components = new List<Document>();
            foreach (ComponentOccurrence occurrence in assembly.ComponentDefinition.Occurrences.AllLeafOccurrences)
            {
                components.Add((Document)occurrence.Definition.Document);
            }
            return components.Distinct();
        }

        private static ComponentDefinition Definition(Document doc)
        {
            PartDocument part = doc as PartDocument;
            return part != null ? (ComponentDefinition)part.ComponentDefinition : ((AssemblyDocument)doc).ComponentDefinition;
        }
    }
}
