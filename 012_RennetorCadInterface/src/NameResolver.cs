/*
 * Splits long parameter names of the form shortName.documentName at the first dot: the part before
 * is the short name and everything after is the document name. A parameter belongs to the
 * top-level document when that document part equals the active document name.
 */
using System;

using System.Linq;
using System.Windows.Forms;


namespace Rennetor.CadInterface
{
    public class NameResolver : IParameterNameResolver
    {
        public bool IsTopLevelDocumentParameter(string activeDocName, string parameterName)
        {
            return ExtractDocumentName(parameterName) == activeDocName;
        }

        public bool IsLongParameterName(string parameterName)
        {
            return parameterName.Contains(".");
        }

        public string ExtractDocumentName(string longParameterName)
        {
            // Without a dot, IndexOf gives -1, so the whole name is returned. Example:
            // "Length.Part1.ipt" gives "Part1.ipt".
            return longParameterName.Substring(longParameterName.IndexOf(".") + 1);
        }

        public string ExtractShortParameterName(string longParameterName)
        {
            // A name without a dot comes back unchanged; "Length.Part1.ipt" gives "Length".
            string shortParamName = longParameterName;
            if (longParameterName.Contains("."))
                shortParamName = longParameterName.Substring(0,
                                                             longParameterName.IndexOf
                                                                 ("."));
            return shortParamName;
        }
    }
}
