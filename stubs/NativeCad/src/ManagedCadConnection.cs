// Stand-in for the managed wrapper of a native CAD plug-in library (a CAD system's link, which
// can't be had here). A "library" is a text file of key=value lines that describes the plug-in:
//   name=<interface name>            (none: the library does not identify itself)
//   feature.<feature>=<version>      queryFeatureVersion (0 when not listed)
//   type.<feature>=<type>            queryFeatureType ("" when not listed)
//   configurations=<a>;<b>           getConfigurationProperties (left unset when not listed)
//   unit.length=<unit>, unit.angle=<unit>
//   cadidsfile=yes                   the export writes a CAD ids file
//   documents=<a>;<b>                the documents open in the CAD system, the last one active
//   param.<name>=<expression>|<unit>|<description>
// The stand-in keeps the open documents and the parameters, and its export and save write them
// as plain text. A call that fails returns its failure value and leaves the error, its details
// and the warnings for the getLast* calls, as a plug-in does. No CAD system runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RallaVik
{
    public class ManagedCadConnection
    {
        private readonly Dictionary<string, string> description = new Dictionary<string, string>();
        private readonly Dictionary<string, string[]> parameters = new Dictionary<string, string[]>();
        private readonly List<string> documents = new List<string>();
        private string lastError = "";
        private string[] lastErrorDetails = new string[0];
        private List<string> lastWarnings = new List<string>();
        private int objectTypeFilter = 15;
        private int assocFlags;
        private string tempDir = Path.GetTempPath();

        /// <summary>
        /// Loads the library; throws when it can't be read.
        /// </summary>
        public ManagedCadConnection(string dllPath)
        {
            foreach (string line in File.ReadAllLines(dllPath))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith("#"))
                    description[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            foreach (KeyValuePair<string, string> entry in description.Where(e => e.Key.StartsWith("param.")))
                parameters[entry.Key.Substring(6)] = entry.Value.Split('|');
            documents.AddRange(List("documents") ?? new string[0]);
        }

        public string getInterfaceName()
        {
            return Value("name") ?? "";
        }

        public int queryFeatureVersion(string feature)
        {
            Begin();
            string version = Value("feature." + feature);
            return version == null ? 0 : int.Parse(version);
        }

        public string queryFeatureType(string feature)
        {
            Begin();
            return Value("type." + feature) ?? "";
        }

        public void getConfigurationProperties(ref string[] configurations)
        {
            Begin();
            configurations = List("configurations");
        }

        public bool selectDocument(string[] doc)
        {
            Begin();
            if (doc == null || doc.Length == 0 || !documents.Contains(doc[0]))
                return Fail("Document_not_open", doc == null ? new string[0] : doc);
            documents.Remove(doc[0]);
            documents.Add(doc[0]);
            return true;
        }

        /// <summary>
        /// The active document's name; an empty array when none is open.
        /// </summary>
        public void getActiveDocument(bool oneWindow, ref string[] doc)
        {
            Begin();
            doc = HasDocument() ? new string[] { documents[documents.Count - 1] } : new string[0];
        }

        /// <summary>
        /// Sets the known parameters; an unknown name is a warning.
        /// </summary>
        public bool setEquations(string[] names, string[] values)
        {
            Begin();
            if (!HasDocument())
                return false;
            for (int i = 0; names != null && i < names.Length; i++)
            {
                if (parameters.ContainsKey(names[i]))
                    parameters[names[i]][0] = values[i];
                else
                    lastWarnings.Add("Unknown parameter " + names[i]);
            }
            return true;
        }

        /// <summary>
        /// 1 the length unit, 2 the angle unit; "" when the plug-in has none.
        /// </summary>
        public string getGeomUnit(int type)
        {
            Begin();
            string unit = type == 1 ? Value("unit.length") : type == 2 ? Value("unit.angle") : null;
            if (unit == null)
                Fail("Unknown_unit_type", new string[] { type.ToString() });
            return unit ?? "";
        }

        public void setObjectTypeFilter(int filter)
        {
            Begin();
            objectTypeFilter = filter;
        }

        public void setAssocFlags(int flags)
        {
            Begin();
            assocFlags = flags;
        }

        public bool usesCadIdsFile()
        {
            Begin();
            return Value("cadidsfile") == "yes";
        }

        public void setTempDir(string dir)
        {
            Begin();
            tempDir = dir;
        }

        /// <summary>
        /// Writes the active document into the temporary folder and, where the plug-in uses one,
        /// its body ids into the ids file; the files written, or none on failure.
        /// </summary>
        public void exportModel(ref string[] exportedFiles, string cadIdsFilePath, bool needAllBodies)
        {
            Begin();
            exportedFiles = new string[0];
            if (!HasDocument())
                return;
            string active = documents[documents.Count - 1];
            string file = Path.Combine(tempDir, Path.GetFileNameWithoutExtension(active) + ".txt");
            WriteModel(file, "filter=" + objectTypeFilter, "assoc=" + assocFlags, "allbodies=" + needAllBodies);
            if (Value("cadidsfile") == "yes" && !string.IsNullOrEmpty(cadIdsFilePath))
                File.WriteAllText(cadIdsFilePath, "1 " + active + Environment.NewLine);
            exportedFiles = new string[] { file };
        }

        /// <summary>
        /// Descriptions, expressions and units of the named parameters; the unknown names are
        /// reported in the error text, the call goes on.
        /// </summary>
        public bool getParameterInfo(string[] inNames, ref string[] descriptions, ref string[] expressions, ref string[] unitStrings, ref string error)
        {
            Begin();
            if (!HasDocument())
                return false;
            string[] names = inNames ?? new string[0];
            string[][] found = names.Select(n => parameters.ContainsKey(n) ? parameters[n] : new string[] { "", "", "" }).ToArray();
            expressions = found.Select(p => p[0]).ToArray();
            unitStrings = found.Select(p => p.Length > 1 ? p[1] : "").ToArray();
            descriptions = found.Select(p => p.Length > 2 ? p[2] : "").ToArray();
            string[] unknown = names.Where(n => !parameters.ContainsKey(n)).ToArray();
            error = unknown.Length == 0 ? "" : "Unknown parameters: " + string.Join(", ", unknown);
            return true;
        }

        public string getLastError()
        {
            return lastError;
        }

        public void getLastErrorDetails(ref string[] details)
        {
            details = lastErrorDetails;
        }

        public void getLastWarnings(ref string[] warnings)
        {
            warnings = lastWarnings.ToArray();
        }

        /// <summary>
        /// Ends the CAD session: its documents are closed.
        /// </summary>
        public void terminate()
        {
            Begin();
            documents.Clear();
        }

        public bool openModel(string path)
        {
            Begin();
            if (!File.Exists(path))
                return Fail("Model_file_not_found", new string[] { path });
            documents.Remove(path);
            documents.Add(path);
            return true;
        }

        public bool saveModel(string path)
        {
            Begin();
            if (!HasDocument())
                return false;
            WriteModel(path);
            return true;
        }

        public bool close()
        {
            Begin();
            if (!HasDocument())
                return false;
            documents.RemoveAt(documents.Count - 1);
            return true;
        }

        public bool quit()
        {
            Begin();
            documents.Clear();
            return true;
        }

        /// <summary>
        /// Each call starts with no error and no warnings.
        /// </summary>
        private void Begin()
        {
            lastError = "";
            lastErrorDetails = new string[0];
            lastWarnings = new List<string>();
        }

        private bool Fail(string error, string[] details)
        {
            lastError = error;
            lastErrorDetails = details;
            return false;
        }

        private bool HasDocument()
        {
            return documents.Count > 0 || Fail("No_document_open", new string[0]);
        }

        private string Value(string key)
        {
            string value;
            return description.TryGetValue(key, out value) ? value : null;
        }

        private string[] List(string key)
        {
            string value = Value(key);
            return value == null ? null : value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The active document, its parameters and the given lines, as text.
        /// </summary>
        private void WriteModel(string path, params string[] lines)
        {
            List<string> model = new List<string> { "document=" + documents[documents.Count - 1] };
            model.AddRange(lines);
            model.AddRange(parameters.Select(p => "param." + p.Key + "=" + string.Join("|", p.Value)));
            File.WriteAllLines(path, model);
        }
    }
}
