/*
 * Receives NCadOperation requests and dispatches each by concrete type to a handler that works on
 * the CadConnection registered under the request's link name. Each handler writes its outcome into
 * a CadOpReplyCommand as "HasResult" and "Result", or as "Error" and "ErrorParamPairs", and
 * HandleOperation then runs that reply through CommandManager. Connections are found on first use
 * by scanning plug-in directories for DLLs. They are registered under unique "LiveLink..."
 * operation IDs and cached for the object's lifetime. A status-bar overrider is installed for each
 * operation to report progress and record cancel clicks. Files exported for a link are tracked and
 * deleted when that link is terminated.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.Logging;
using Rennetor.NData;
using RallaVik;

namespace Rennetor.NativeCommunication
{

    public class CadOperation : global::Communication.Communication.ICadOperation
    {
        /// <summary>
        /// Type codes passed to CadConnection.GetGeomUnit to request the length unit or the angle
        /// unit.
        /// </summary>
        private const int GEOM_UNIT_LENGTH = 1;
        private const int GEOM_UNIT_ANGLE = 2;

        /// <summary>
        /// Operation ID to plug-in map; null until the first lookup builds it, after which the same
        /// map is reused.
        /// </summary>
        private Dictionary<String, PlugIn>
            dynamicOperations;
        private IStatusBarBase statusBar;
        private StatusBarOverrider statusBarOverrider;
        /// <summary>
        /// Set by the overrider when the cancel button is clicked and reset to false each time an
        /// operation starts; public so running work can poll it.
        /// </summary>
        public bool CancelButtonClicked;

        /// <summary>
        /// Must be assigned before HandleOperation is called, since every reply is run through it.
        /// </summary>
        public IBridgeCommandManager CommandManager { get; set; }

        public CadOperation(
            IStatusBarBase statusBar)
        {
            this.statusBar = statusBar;
            // The overrider exists only when a status bar was given, which is why the methods
            // below check for null before using it.
            if (statusBar != null)
                statusBarOverrider
                    = new StatusBarOverrider(this);
        }

        private void InstallStatusBarOverrider()
        {
            // The cancel flag and the progress are reset so a previous operation's state does not
            // leak into this one.
            CancelButtonClicked = false;
            if (statusBar != null)
            {
                statusBarOverrider.progress = 0;
                statusBar.SetOverrider(
                    statusBarOverrider);
            }
        }

        public void RemoveStatusBarOverrider()
        {
            if (statusBar != null)
                statusBar.SetOverrider(null);
        }

        /// <summary>
        /// work is a fraction: 0.42 becomes 42, and the cast truncates, so 0.999 becomes 99.
        /// </summary>
        public void SetProgress(double work)
        {
            if (statusBarOverrider != null)
                statusBarOverrider.progress = (int)(work * 100);
        }

        /// <summary>
        /// An operation type that matches no branch still sends a reply, carrying only the
        /// "Operation" parameter. Handlers catch their own exceptions and record them as "Error",
        /// so the reply is normally sent even when the CAD call fails.
        /// </summary>
        public void HandleOperation(
            NCadOperation nCadOperation)
        {
            InstallStatusBarOverrider();

            try
            {
                CadOpReplyCommand cmd
                    = new CadOpReplyCommand();
                cmd.AddParameter(
                        "Operation", nCadOperation.GetOperationType());

                if (nCadOperation is NExportFromCad)
                {
                    NExportFromCad nef
                        = nCadOperation as NExportFromCad;
                    exportFromCad(
                        cmd,
                        nef.LinkName, nef.CadIdsFilePath, nef.NeedAllBodies,
                        nef.ObjectTypeFilter, nef.AssocFlags,
                        nef.ParamNames, nef.ParamValues);
                }

                else if (nCadOperation is NQueryCadFeatureVersion)
                {
                    NQueryCadFeatureVersion nqcfv
                        = nCadOperation as NQueryCadFeatureVersion;
                    queryCadFeatureVersion(
                        cmd,
                        nqcfv.LinkName, nqcfv.CadFeature);
                }

                else if (nCadOperation is NQueryCadFeatureType)
                {
                    NQueryCadFeatureType nqcft
                        = nCadOperation as NQueryCadFeatureType;
                    queryCadFeatureType(
                        cmd,
                        nqcft.LinkName, nqcft.CadFeature);
                }

                else if (nCadOperation is NSelectDocument)
                {
                    NSelectDocument nsd
                        = nCadOperation as NSelectDocument;
                    selectDocument(
                        cmd,
                        nsd.LinkName, nsd.Doc);
                }

                else if (nCadOperation is NGetConfigurationProperties)
                {
                    NGetConfigurationProperties ngcp
                        = nCadOperation as NGetConfigurationProperties;
                    getConfigurationProperties(
                        cmd,
                        ngcp.LinkName);
                }

                else if (nCadOperation is NGetActiveDocument)
                {
                    NGetActiveDocument ngad
                        = nCadOperation as NGetActiveDocument;
                    getActiveDocument(
                        cmd,
                        ngad.LinkName);
                }

                else if (nCadOperation is NGetCadParamInfo)
                {
                    NGetCadParamInfo ngpi
                        = nCadOperation as NGetCadParamInfo;
                    getCadParamInfo(
                        cmd,
                        ngpi.LinkName, ngpi.InNames);
                }

                else if (nCadOperation is NGetCadGeomUnits)
                {
                    NGetCadGeomUnits ngcgu
                        = nCadOperation as NGetCadGeomUnits;
                    getCadGeomUnits(
                        cmd,
                        ngcgu.LinkName);
                }

                else if (nCadOperation is NCadTestFunction)
                {
                    NCadTestFunction nctf
                        = nCadOperation as NCadTestFunction;
                    cadTestFunction(
                        cmd,
                        nctf.LinkName, nctf.TestFunc, nctf.Path);
                }

                else if (nCadOperation is NUsesCadIdsFile)
                {
                    NUsesCadIdsFile nucif
                        = nCadOperation as NUsesCadIdsFile;
                    usesCadIdsFile(
                        cmd,
                        nucif.LinkName);
                }

                else if (nCadOperation is NCadTerminate)
                {
                    NCadTerminate nct
                        = nCadOperation as NCadTerminate;
                    cadTerminate(
                        cmd,
                        nct.LinkName);
                }

                else if (nCadOperation is NCadGetDynamicOps)
                {
                    NCadGetDynamicOps ngdo
                        = nCadOperation as NCadGetDynamicOps;
                    getDynamicOps(
                        cmd,
                        ngdo.UsedOperationIDs);
                }

                else if (nCadOperation is NCadRunExternalImport)
                {
                    NCadRunExternalImport nrei
                        = nCadOperation as NCadRunExternalImport;
                    runExternalImport(
                        cmd,
                        nrei.ClientPath, nrei.CadType,
                        nrei.ModelPath, nrei.ModelSearchDir,
                        nrei.CadProp);
                }

                CommandManager.RunAndWait(
                    cmd);

            }
            finally
            {
                // Runs even if RunAndWait throws, so the overrider never stays installed after the
                // operation.
                RemoveStatusBarOverrider();
            }
        }

        private void exportFromCad(
            CadOpReplyCommand cmd,
            String linkName,
            String cadIdsFilePath,
            bool needAllBodies,
            int objectTypeFilter, int assocFlags,
            String[] paramNames, String[] paramValues)
        {
            // An unknown link leaves result null, and the reply then says HasResult false with no
            // Result.
            String[][] result = null;
            try
            {
                result
                    = exportFromCadInternal(
                            linkName,
                            cadIdsFilePath, needAllBodies,
                            objectTypeFilter, assocFlags,
                            paramNames, paramValues);

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result);

            }
            catch (Exception ex)
            {
                setException(cmd, ex);
            }
        }

        /// <summary>
        /// Steps run in a fixed order: set equations, read the length unit, apply the optional
        /// filter and flags, prepare the IDs file, set the temp dir, then export. Warnings are
        /// collected after each call so none are lost. The first returned row is the length unit,
        /// the IDs file path, then a full path and a file name for each exported file. The second
        /// row holds the warnings. With two exported files the first row has 2 + 4 = 6 entries.
        /// </summary>
        private String[][] exportFromCadInternal(
            String linkName,
            String cadIdsFilePath,
            bool needAllBodies,
            int objectTypeFilter,
            int assocFlags,
            String[] paramNames, String[] paramValues)
        {
            CadConnection con = getCadConnection(linkName);
            if (con == null)
                return null;

            List<String> exports = new List<string>();
            List<String> warnings = new List<string>();

            // Equations are applied before the export so the exported geometry reflects the
            // requested parameter values.
            con.SetEquations(
                paramNames, paramValues);
            appendLastWarnings(
                con, warnings);

            exports.Add(
                con.GetGeomUnit(GEOM_UNIT_LENGTH));
            appendLastWarnings(
                con, warnings);

            // A negative value means "leave the plug-in's setting unchanged".
            if (objectTypeFilter >= 0)
            {
                con.SetObjectTypeFilter(
                    objectTypeFilter);
                appendLastWarnings(
                    con, warnings);
            }

            if (assocFlags >= 0)
            {
                con.SetAssocFlags(
                    assocFlags);
                appendLastWarnings(
                    con, warnings);
            }

            bool usesIdsFile = con.UsesCadIdsFile();
            appendLastWarnings(
                con, warnings);
            // When the plug-in uses an IDs file, an empty path gets a fresh temp path and a given
            // path that does not exist is created empty. When it does not use one, the path is
            // passed on unchanged.
            if (usesIdsFile)
            {
                try
                {
                    if (cadIdsFilePath.Length == 0)
                        cadIdsFilePath = createCadIdsFile(
                            linkName);
                    else
                    {
                        if (!System.IO.File.Exists(cadIdsFilePath))
                        {
                            // The using block disposes the stream at once, leaving only an empty
                            // file on disk.
                            using (System.IO.File.Create(cadIdsFilePath))
                            { }
                        }
                    }
                }
                catch (System.IO.IOException fe)
                {
                    // Rewrapping as CsException keeps the error in the form setException reads
                    // parameter pairs from.
                    throw new CsException(fe.Message);
                }
            }
            exports.Add(
                cadIdsFilePath);

            try
            {
                con.SetTempDir(SystemUtil.GetTempDir());
                appendLastWarnings(
                    con, warnings);
            }
            catch (System.IO.IOException)
            {
                // setTempDir is only available for certain
                // CAD packages; ignoring the exception causes 
                // no harm since the files are just temporaries
                // that will be periodically removed anyway
            }

            String[] files = con.ExportModel(
                                    cadIdsFilePath,
                                    needAllBodies);
            appendLastWarnings(
                con, warnings);

            for (int i = 0; i < files.Length; i++)
            {
                exports.Add(
                    files[i]);
                exports.Add(
                    SystemUtil.GetFileName(files[i], true));

                // Each exported file is recorded under its link so cadTerminate can delete it
                // later.
                registerTempFile(
                    linkName, files[i]);
            }

            return new String[][] {
                    exports.ToArray(),
                    warnings.ToArray(),
                   };
        }

        private static void appendLastWarnings(
            CadConnection con,
            List<String> warnings)
        {
            // Warnings are appended in the order the library reports them.
            String[] ws
                = con.GetLastWarnings();
            foreach (String w in ws)
                warnings.Add(w);
        }

        private String createCadIdsFile(
            String linkName)
        {
            // The path comes from SystemUtil with the prefix "cadids" and the extension ".dat".
            return SystemUtil.GetTempFilePath(
                "cadids",
                ".dat");
        }

        /// <summary>
        /// Link name to the set of exported file paths for that link; the set ignores duplicate
        /// paths, and the entry is removed when the link is terminated.
        /// </summary>
        private Dictionary<String, HashSet<String>>
            tmpFiles = new Dictionary<String, HashSet<String>>();

        private void registerTempFile(
            String linkName,
            String fileName)
        {
            HashSet<String> files;
            tmpFiles.TryGetValue(
                linkName,
                out files);

            // The set is created on first use for a link.
            if (files == null)
            {
                files = new HashSet<String>();
                tmpFiles.Add(
                    linkName,
                    files);
            }

            files.Add(
                    fileName);
        }

        private void queryCadFeatureVersion(
            CadOpReplyCommand cmd,
            String linkName,
            String cadFeature)
        {
            // Nullable so that "no such link" (HasResult false) can be told apart from any real
            // version number.
            int? result = null;

            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                    result = con.QueryFeatureVersion(
                                    cadFeature);

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result.Value);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        private void queryCadFeatureType(
            CadOpReplyCommand cmd,
            String linkName,
            String cadFeature)
        {
            // The same pattern as the version query: result stays null for an unknown link.
            String result = null;

            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                    result = con.QueryFeatureType(
                                    cadFeature);

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        private void getConfigurationProperties(
            CadOpReplyCommand cmd,
            String linkName)
        {
            String[] result = null;

            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                    result = con.GetConfigurationProperties();

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        private void selectDocument(
            CadOpReplyCommand cmd,
            String linkName,
            String[] doc)
        {
            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                    con.SelectDocument(
                                    doc);

                // Success is reported as Result true, because SelectDocument throws on failure
                // rather than returning false.
                cmd.AddParameter(
                        "HasResult", con != null);
                if (con != null)
                    cmd.AddParameter(
                            "Result", true);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        private void getActiveDocument(
            CadOpReplyCommand cmd,
            String linkName)
        {
            String[] result = null;

            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                    result = con.GetActiveDocument();

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        private void getCadParamInfo(
            CadOpReplyCommand cmd,
            String linkName,
            String[] inNames)
        {
            String[][] result = null;

            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                {
                    result = con.GetParameterInfo(inNames);
                    // A null result is replaced by an empty array so a known link always answers
                    // with HasResult true.
                    if (result == null)
                        result = new String[0][];
                }

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        private void getCadGeomUnits(
            CadOpReplyCommand cmd,
            String linkName)
        {
            String[] result = null;

            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                {
                    String angleUnit;

                    // The interface's version of the "getGeomUnit" feature decides whether it can
                    // report an angle unit at all.
                    int gvVersion
                        = con.QueryFeatureVersion(
                                "getGeomUnit");

                    // Versions 1 and below get "deg" as the fixed angle unit; the reply is always
                    // [lengthUnit, angleUnit].
                    if (gvVersion > 1)
                        angleUnit
                            = con.GetGeomUnit(GEOM_UNIT_ANGLE);
                    else
                        angleUnit = "deg";

                    result = new String[] {
                            con.GetGeomUnit(GEOM_UNIT_LENGTH),
                            angleUnit
                    };
                }

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        private void cadTestFunction(
            CadOpReplyCommand cmd,
            String linkName,
            int testFunc,
            String path)
        {
            bool? retVal = null;

            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                {
                    // Test codes are 0 for close, 1 for open, 2 for save and 3 for quit; any other
                    // code leaves retVal null, and the reply then says HasResult false.
                    switch (testFunc)
                    {
                        case 0:
                            retVal = con.Close();
                            break;

                        case 1:
                            con.OpenModel(path);
                            // OpenModel throws on failure, so true is reached only when the open
                            // succeeded.
                            retVal = true;
                            break;

                        case 2:
                            retVal = con.SaveModel(
                                            path);
                            break;

                        case 3:
                            retVal = con.Quit();
                            break;
                    }
                }

                cmd.AddParameter(
                        "HasResult", retVal != null);
                if (retVal != null)
                    cmd.AddParameter(
                            "Result", retVal.Value);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        private void usesCadIdsFile(
            CadOpReplyCommand cmd,
            String linkName)
        {
            String[] result = null;

            try
            {
                CadConnection con
                    = getCadConnection(linkName);
                if (con != null)
                {
                    bool usesFile = con.UsesCadIdsFile();

                    // A new temp path is made only when the plug-in uses an IDs file; the reply is
                    // ["yes", path] or ["no", ""].
                    String cadIdsFile
                        = usesFile ? createCadIdsFile(
                                        linkName)
                                    : "";

                    result = new String[] {
                            usesFile ? "yes" : "no",
                            cadIdsFile,
                    };
                }

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        /// <summary>
        /// Temporary files are deleted before the interface is terminated. A failed delete is
        /// ignored so the remaining files and the terminate step still run. On success the reply
        /// always carries HasResult false.
        /// </summary>
        private void cadTerminate(
            CadOpReplyCommand cmd,
            String linkName)
        {
            // clean up temporaries
            {
                HashSet<String> files;
                tmpFiles.TryGetValue(
                    linkName,
                    out files);

                if (files != null)
                {
                    foreach (String f in files)
                    {
                        try
                        {
                            System.IO.File.Delete(
                                f);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // The link's entry is dropped once its deletes have been attempted, so a later
                    // terminate finds nothing to delete.
                    tmpFiles.Remove(
                        linkName);
                }
            }
            // terminate interface

            {
                try
                {
                    CadConnection con
                        = getCadConnection(linkName);
                    if (con != null)
                        con.Terminate();

                    cmd.AddParameter(
                            "HasResult", false);
                }
                catch (Exception ex)
                {
                    setException(
                        cmd, ex);
                }
            }
        }

        private void getDynamicOps(
            CadOpReplyCommand cmd,
            String[] usedOperationIDs)
        {
            String[] opNames = null;

            try
            {
                Dictionary<String, PlugIn> dynamicOps
                    = getDynamicOpsInternal(
                                usedOperationIDs);

                // The result is flattened into pairs of [operation ID, plug-in name]; for example,
                // two links give four entries.
                if (dynamicOps != null)
                {
                    List<String> ops
                        = new List<String>();
                    foreach (KeyValuePair<String, PlugIn>
                                pair in dynamicOps)
                    {
                        ops.Add(pair.Key);
                        ops.Add(pair.Value.PluginName);
                    }
                    opNames = ops.ToArray();
                }

                cmd.AddParameter(
                        "HasResult", opNames != null);
                if (opNames != null)
                    cmd.AddParameter(
                            "Result", opNames);
            }
            catch (Exception ex)
            {
                setException(
                    cmd, ex);
            }
        }

        /// <summary>
        /// The first call builds the map: it sets up the environment, loads every connection and
        /// gives each one a unique ID. The caller's used IDs are reserved so new IDs avoid them.
        /// Later calls return the cached map and ignore their argument. If getCadConnection
        /// triggers the first build, it passes an empty array, so no IDs are reserved.
        /// </summary>
        private Dictionary<String, PlugIn>
            getDynamicOpsInternal(
                String[] usedOperationIDs)
        {
            if (dynamicOperations == null)
            {
                // Runs before any interface library is loaded, so the environment variable it sets
                // is already present when those libraries start.
                setupProEEnvironment();

                Dictionary<String, PlugIn> op
                    = new Dictionary<String, PlugIn>();

                HashSet<String> used
                    = new HashSet<string>(
                                usedOperationIDs);

                foreach (CadConnection con in getLiveLinks())
                {
                    String name = con.GetName();
                    createUniqueOperationID(
                            con, name, true, used, op);
                    // Three specific interface names get extra alias IDs under shorter names, one
                    // uncanonized and one canonized, each pointing at the same connection.
                    if (name.Equals("PTC Pro/ENGINEER"))
                    {
                        createUniqueOperationID(
                                con, "Pro/ENGINEER", false, used, op);
                        createUniqueOperationID(
                                con, "Pro/ENGINEER", true, used, op);
                    }
                    else if (name.Equals("PTC Creo Parametric"))
                    {
                        createUniqueOperationID(
                                con, "Creo Parametric", false, used, op);
                        createUniqueOperationID(
                                con, "Creo Parametric", true, used, op);
                    }
                    else if (name.Equals("SOLIDWORKS"))
                    {
                        createUniqueOperationID(
                                con, "SolidWorks", true, used, op);
                    }
                }

                dynamicOperations = op;
            }

            return dynamicOperations;
        }

        /// <summary>
        /// Tries the plain name first, then appends 2, 3 and so on until the generated ID is
        /// unused. For example, if "LiveLinkFooBar" is taken, "Foo Bar2" gives "LiveLinkFooBar2".
        /// The suffixed candidate is stored as the plug-in name. Adding each ID to used keeps the
        /// map free of duplicate keys.
        /// </summary>
        private static void createUniqueOperationID(
                    CadConnection conn,
            String name,
            bool canonize,
            HashSet<String> used,
            Dictionary<String, PlugIn> dynOps)
        {
            int i = 2;
            String candidate = name,
                    id = PlugIn.CreateOperationID(
                            name, canonize);

            while (used.Contains(id))
            {
                candidate = name + (i++).ToString();

                id = PlugIn.CreateOperationID(
                        candidate, canonize);
            }

            used.Add(id);

            dynOps.Add(id,
                new PlugIn(
                    candidate,
                    conn));
        }

        private class PlugIn
        {
            public CadConnection Connection;
            public String PluginName;

            public PlugIn(
                String pluginName,
                CadConnection connection)
            {
                PluginName = pluginName;
                Connection = connection;
            }

            public static String CreateOperationID(
                String name,
                bool canonize)
            {
                // Canonizing keeps ASCII letters, and digits only after the first kept character;
                // everything else is dropped. For example, "3D-Tool 2" becomes "DTool2". Without
                // canonizing, spaces and slashes stay in the ID.
                if (canonize)
                {
                    StringBuilder sb
                        = new StringBuilder(name.Length);
                    for (int i = 0; i < name.Length; i++)
                    {
                        char c = name[i];
                        if ((c >= 'A' && c <= 'Z') ||
                            (c >= 'a' && c <= 'z') ||
                            (sb.Length > 0 && (c >= '0' && c <= '9')))
                            sb.Append(c);
                    }
                    name = sb.ToString();
                }

                return "LiveLink" + name;
            }
        }

        /// <summary>
        /// The root directory comes from the system property "cs.proeroot" and, failing that, from
        /// the preferences entry "livelinks.proe.proeroot". When that directory exists and holds
        /// pro_comm_msg.exe, the PRO_COMM_MSG_EXE variable is set for this process. Otherwise the
        /// environment is left untouched.
        /// </summary>
        private static void setupProEEnvironment()
        {
            LightweightPreferences prefs
                = LightweightPreferences.getInstance(
                    false);

            String proeRoot = SystemUtil.GetProperty(
                                "cs.proeroot");
            if (proeRoot == null)
                if (!prefs.NameToValue.TryGetValue(
                        "livelinks.proe.proeroot",
                        out proeRoot))
                    proeRoot = null;

            String proemsgLocation = null;
            if (proeRoot != null && proeRoot.Length > 0 &&
                    System.IO.Directory.Exists(proeRoot))
            {
                // find pro_comm_msg.exe in the Pro/E directory
                proemsgLocation = getProECommMsgExeLocation(
                    proeRoot);
            }

            if (proemsgLocation != null)
                System.Environment.SetEnvironmentVariable(
                    "PRO_COMM_MSG_EXE", proemsgLocation);
        }

        /// <summary>
        /// Checks the i486_nt/obj subdirectory first, then x86e_win64/obj; the first existing file
        /// wins, and null means neither was found.
        /// </summary>
        private static String getProECommMsgExeLocation(
            String proEDir)
        {
            String archDir = System.IO.Path.Combine(
                                proEDir, "i486_nt", "obj");
            String fn = System.IO.Path.Combine(
                            archDir, "pro_comm_msg.exe");
            if (System.IO.File.Exists(fn))
            {
                return fn;
            }
            else
            {
                archDir = System.IO.Path.Combine(
                                    proEDir, "x86e_win64", "obj");
                fn = System.IO.Path.Combine(
                                    archDir, "pro_comm_msg.exe");
                if (System.IO.File.Exists(fn))
                {
                    return fn;
                }
                else
                {
                    return null;
                }
            }
        }

        private void runExternalImport(
            CadOpReplyCommand cmd,
            String clientPath, String cadType,
            String modelPath, String modelSearchDir,
            String[] cadProp)
        {
            String[][] result = null;

            String logFile = null;
            try
            {
                // The log path is created before the import so it can be attached to a
                // CsException. If creating the path itself fails, logFile stays null and no log
                // pair is added.
                logFile = SystemUtil.GetTempFilePath("tmp", ".log");
                ExternalCadImport externalImport =
                    new ExternalCadImport(this);

                result
                    = externalImport.runExternalImport(
                            clientPath,
                            cadType,
                            modelPath,
                            modelSearchDir,
                            cadProp,
                            logFile);

                cmd.AddParameter(
                        "HasResult", result != null);
                if (result != null)
                    cmd.AddParameter(
                            "Result", result);

            }
            catch (Exception ex)
            {
                if (ex is RallaVik.CsException)
                {
                    RallaVik.CsException csEx =
                        (RallaVik.CsException)ex;
                    if (logFile != null)
                    {
                        // The client gets the log location as a "TranslationLogFile" pair next to
                        // the error.
                        csEx.AddParameterPair("TranslationLogFile", logFile);
                    }
                }
                setException(
                    cmd, ex);
            }
        }

        /// <summary>
        /// "Error" always carries the message. For a CsException the parameter pairs are also sent
        /// as two parallel rows of names and values. For example, pairs (Detail, a) and (Detail, b)
        /// become [["Detail","Detail"],["a","b"]].
        /// </summary>
        private void setException(
            CadOpReplyCommand cmd,
            Exception ex)
        {
            cmd.AddParameter(
                    "Error", ex.Message);

            if (ex is CsException)
            {

                var ppLst
                    = ((CsException)ex).ParameterPairs[0];
                List<String> n = new List<string>(),
                             v = new List<string>();
                for (int i = 0; i < ppLst.Count; i++)
                {
                    n.Add(ppLst[i].Item1);
                    v.Add(ppLst[i].Item2);
                }
                cmd.AddParameter(
                        "ErrorParamPairs", new String[][] {
                                n.ToArray(), v.ToArray() });
            }
        }

        private List<CadConnection> getLiveLinks()
        {
            String csRoot = SystemUtil.GetCsRoot();
            List<CadConnection> links
                = getLiveLinks(csRoot);
            // Libraries under the install root are loaded before those under its "test" folder, so
            // the main ones claim the unsuffixed IDs first.
            links.AddRange(
                    getLiveLinks(System.IO.Path.Combine(csRoot, "test")));

            return links;
        }

        private List<CadConnection> getLiveLinks(
                String csRoot)
        {
            List<CadConnection> result
                = new List<CadConnection>();

            String plugIns = System.IO.Path.Combine(
                                csRoot, "ext", "plug-ins");

            if (!System.IO.Directory.Exists(plugIns))
                return result;

            String[] plugInDirs
                = System.IO.Directory.GetDirectories(
                                            plugIns);

            // sort dirs by name
            Array.Sort(plugInDirs);

            // for each plug in dir, find livelink subdirs
            for (int i = 0; i < plugInDirs.Length; i++)
            {
                if (System.IO.Directory.Exists(
                                plugInDirs[i]))
                {
                    String liveLinkDir = System.IO.Path.Combine(
                                            plugInDirs[i],
                                            SystemUtil.GetArch());
                    if (System.IO.Directory.Exists(
                            liveLinkDir))
                    {
                        // find dlls in subdirs
                        String[] liveLinks
                            = System.IO.Directory.GetFiles(
                                    liveLinkDir,
                                    "*.DLL");

                        // sort dlls by name
                        Array.Sort(liveLinks);

                        // load dlls and call getInterfaceName
                        for (int j = 0; j < liveLinks.Length; j++)
                        {
                            try
                            {
                                CadConnection con
                                    = new CadConnection(liveLinks[j]);
                                String name = con.GetName();
                                // Libraries that report no interface name are not treated as CAD
                                // links.
                                if (name == null || name.Length == 0)
                                    continue;

                                Logger.Log("Found LiveLinkCad: " + name);

                                result.Add(con);
                            }
                            catch (Exception ex)
                            {
                                Logger.Log("LiveLinkCAD: " +
                                           "Problem loading " + liveLinks[j] + "\n" +
                                           ex.Message);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves an operation ID to its connection and builds the cached map if needed. A null
        /// or unknown ID gives null, which callers report as HasResult false.
        /// </summary>
        private CadConnection getCadConnection(
            String linkName)
        {
            if (linkName == null)
                return null;

            PlugIn plugIn;

            String[] noUsedOperations = new String[0];

            getDynamicOpsInternal(
                        noUsedOperations)
                            .TryGetValue(
                                linkName,
                                out plugIn);

            if (plugIn == null)
                return null;

            return plugIn.Connection;
        }

        /// <summary>
        /// Bridges the status bar to this operation: the status bar reads the progress field
        /// through GetProgress and reports cancel clicks back to the parent's flag.
        /// </summary>
        private class StatusBarOverrider
            : IStatusBarOverrider
        {
            private CadOperation parent;
            public int progress;

            public StatusBarOverrider(
                CadOperation parent)
            {
                this.parent = parent;
            }

            public void CancelButtonClicked()
            {
                parent.CancelButtonClicked = true;
            }

            public int GetProgress()
            {
                return progress;
            }
        }
    }

}
