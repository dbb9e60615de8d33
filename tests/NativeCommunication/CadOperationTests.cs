/*
 * Runs CAD operations end to end. A local server writes JSON requests to a CAD client built on
 * WebSocketBridgeCommandManager, whose CommonCommandAnswerHandler hands them to CadOperation, and
 * the test reads the one reply line back. Plug-ins are discovered from description files written
 * under a temporary cs.root, which the constructor sets and Dispose restores. Every test therefore
 * starts with the same named plug-ins and one unnamed library. Requests address a plug-in by the
 * link id that discovery gives it, and replies carry Result, HasResult, Error and ErrorParamPairs
 * as the assertions read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.CommunicationUtil;
using Rennetor.NativeCommunication;
using Tests.Communication;
using Util;
using Xunit;

namespace Tests.NativeCommunication
{
    /// <summary>
    /// The server stand-in sends CAD operations to a CAD desktop client whose command answer
    /// handler holds a CadOperation; the plug-ins are stand-in libraries in an installation tree
    /// under ext/plug-ins/&lt;name&gt;/&lt;arch&gt;. Each request is answered by exactly one reply,
    /// the next line the server writes.
    /// </summary>
    public class CadOperationTests : IDisposable
    {
        /// <summary>
        /// Listens on the port the client is pointed at in the constructor and exchanges whole
        /// lines with it.
        /// </summary>
        private readonly ServerStandIn server = new ServerStandIn();
        private readonly RecordingErrorHandler errors = new RecordingErrorHandler();
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder and plug-in tree.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "rennetor-cad-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overwrites it, so Dispose can put it back.
        /// </summary>
        private readonly string previousRoot = SystemUtil.GetProperty("cs.root");
        /// <summary>
        /// Filled by the StatusBar class below each time an operation takes over or gives back the
        /// status bar.
        /// </summary>
        private readonly List<IStatusBarOverrider> overriders = new List<IStatusBarOverrider>();
        private readonly WebSocketBridgeCommandManager manager;

        public CadOperationTests()
        {
            // Set before the plug-ins are written and the manager is built, so discovery looks
            // under this root.
            SystemUtil.SetProperty("cs.root", root);
            // Each description line is key=value. The name identifies the plug-in; the other keys
            // give what its queries, documents and parameters report in the tests below.
            // Parameters are written as value|unit|description.
            PlugIn(root, "a", "creo.DLL", "name=PTC Creo Parametric", "feature.getGeomUnit=1", "unit.length=mm",
                "type.objectType=12", "configurations=Default;Long", "cadidsfile=yes", "documents=plate.prt;bracket.prt",
                "param.width=10|mm|Width of the bracket", "param.depth=4|mm|Depth");
            PlugIn(root, "b", "sw.DLL", "name=SOLIDWORKS", "feature.getGeomUnit=2", "unit.length=m", "unit.angle=rad");
            // This library has no name line and is expected to be skipped by discovery.
            PlugIn(root, "c", "broken.DLL", "# no name: the library does not identify itself");
            // A second library under root/test reports the same name as the one in folder b, so
            // that name needs more than one link id.
            PlugIn(Path.Combine(root, "test"), "d", "sw.DLL", "name=SOLIDWORKS");

            // The file manager and the command manager refer to each other, so the manager is set
            // on the files only after both exist.
            FileManager files = new FileManager(null);
            manager = new WebSocketBridgeCommandManager(new ICommandAnswerHandler[] { new CommonCommandAnswerHandler(files, new CadOperation(new StatusBar(overriders))) }, null, errors);
            files.CommandManager = manager;
            CsServerLocator locator = CsServerLocator.of("localhost", server.Port, false);
            manager.NewClient(locator, ClientType.CAD, null);
            manager.Username = "alice";
            manager.PasswordHash = new string(SecurityUtil.Encrypt("secret".ToCharArray()));
            // Connect and authenticate each run to completion, so every test starts on an
            // authenticated session.
            manager.RunAndWait(new ConnectCommand());
            manager.RunAndWait(AutenticateCommandBase.create(manager, null, null));
        }

        public void Dispose()
        {
            manager.Dispose();
            server.Dispose();
            // Clears the property when none was set before, instead of storing null.
            if (previousRoot == null)
                SystemUtil.ClearProperty("cs.root");
            else
                SystemUtil.SetProperty("cs.root", previousRoot);
            // The recursive delete also removes the models, logs and exports the tests wrote under
            // root.
            Directory.Delete(root, true);
        }

        private static void PlugIn(string installRoot, string folder, string library, params string[] description)
        {
            // SystemUtil.GetArch names the architecture folder, giving ext/plug-ins/folder/arch
            // under the given root.
            string dir = Path.Combine(installRoot, "ext", "plug-ins", folder, SystemUtil.GetArch());
            Directory.CreateDirectory(dir);
            // The description lines are the library file's whole content.
            File.WriteAllLines(Path.Combine(dir, library), description);
        }

        /// <summary>
        /// Sends the operation and returns its one reply's parameters.
        /// </summary>
        private JObject Ask(object operation)
        {
            // An anonymous object serializes with its property names, so Type names the operation
            // and the other properties become its fields.
            JObject request = JObject.FromObject(operation);
            server.WriteLine(request.ToString(Newtonsoft.Json.Formatting.None));
            // Waits up to 20 seconds; a null line means no reply came.
            string line = server.ReadLine(20000);
            Assert.NotNull(line);
            Assert.StartsWith("CAD_OP_REPLY ", line);
            JObject reply = JObject.Parse(line.Substring("CAD_OP_REPLY ".Length));
            // The reply names the operation it answers, and that name must equal the request's
            // Type.
            Assert.Equal((string)request["Type"], (string)reply["Operation"]);
            return reply;
        }

        private static string[] Strings(JToken token)
        {
            // Reads a JSON array of strings; nested arrays are read with Select(Strings).
            return token.Select(t => (string)t).ToArray();
        }

        [Fact]
        public void DiscoveryGivesEachPlugInAnIdWithAliasesAndSkipsUnnamedLibraries()
        {
            string proeRoot = Path.Combine(root, "proe");
            // A pro_comm_msg.exe at this place under cs.proeroot is expected to be found during
            // discovery and published in PRO_COMM_MSG_EXE.
            Directory.CreateDirectory(Path.Combine(proeRoot, "x86e_win64", "obj"));
            File.WriteAllText(Path.Combine(proeRoot, "x86e_win64", "obj", "pro_comm_msg.exe"), "");
            SystemUtil.SetProperty("cs.proeroot", proeRoot);
            try
            {
                // LiveLinkSolidWorks is passed as an id already in use, which discovery must not
                // hand out again.
                JObject reply = Ask(new { Type = "NCadGetDynamicOps", UsedOperationIDs = new[] { "LiveLinkSolidWorks" } });

                Assert.True((bool)reply["HasResult"]);
                // Result is a flat list of id and display name pairs. The plug-in in folder a gets
                // three ids from shorter forms of its name. The two libraries sharing a name get
                // numbered ids, and the unnamed library gets none.
                Assert.Equal(new[] {
                    "LiveLinkPTCCreoParametric", "PTC Creo Parametric",
                    "LiveLinkCreo Parametric", "Creo Parametric",
                    "LiveLinkCreoParametric", "Creo Parametric",
                    "LiveLinkSOLIDWORKS", "SOLIDWORKS",
                    "LiveLinkSolidWorks2", "SolidWorks2",
                    "LiveLinkSOLIDWORKS2", "SOLIDWORKS2",
                    "LiveLinkSolidWorks3", "SolidWorks3" }, Strings(reply["Result"]));
                Assert.Equal(Path.Combine(proeRoot, "x86e_win64", "obj", "pro_comm_msg.exe"), Environment.GetEnvironmentVariable("PRO_COMM_MSG_EXE"));
                // An alias reaches the same plug-in.
                Assert.Equal("12", (string)Ask(new { Type = "NQueryCadFeatureType", LinkName = "LiveLinkCreoParametric", CadFeature = "objectType" })["Result"]);
            }
            finally
            {
                // Cleared in finally, so a failed assertion cannot leave the property or the
                // variable set for other tests.
                SystemUtil.ClearProperty("cs.proeroot");
                Environment.SetEnvironmentVariable("PRO_COMM_MSG_EXE", null);
            }
        }

        [Fact]
        public void QueriesAnswerWhatThePlugInReports()
        {
            // The version query answers the 1 from feature.getGeomUnit=1 in the plug-in's
            // description.
            Assert.Equal(1, (int)Ask(new { Type = "NQueryCadFeatureVersion", LinkName = "LiveLinkPTCCreoParametric", CadFeature = "getGeomUnit" })["Result"]);
            Assert.Equal(new[] { "Default", "Long" }, Strings(Ask(new { Type = "NGetConfigurationProperties", LinkName = "LiveLinkPTCCreoParametric" })["Result"]));
            // A plug-in whose getGeomUnit is of version 1 has no angle unit: degrees.
            Assert.Equal(new[] { "mm", "deg" }, Strings(Ask(new { Type = "NGetCadGeomUnits", LinkName = "LiveLinkPTCCreoParametric" })["Result"]));
            Assert.Equal(new[] { "m", "rad" }, Strings(Ask(new { Type = "NGetCadGeomUnits", LinkName = "LiveLinkSOLIDWORKS" })["Result"]));
            // The plug-in in folder b has no configurations line, so the reply carries no result.
            JObject noConfigurations = Ask(new { Type = "NGetConfigurationProperties", LinkName = "LiveLinkSOLIDWORKS" });
            Assert.False((bool)noConfigurations["HasResult"]);
        }

        [Fact]
        public void DocumentsAreSelectedOpenedSavedAndClosed()
        {
            const string link = "LiveLinkPTCCreoParametric";
            // The description lists plate.prt;bracket.prt, and bracket.prt is reported as the
            // active document at first.
            Assert.Equal(new[] { "bracket.prt" }, Strings(Ask(new { Type = "NGetActiveDocument", LinkName = link })["Result"]));
            Assert.True((bool)Ask(new { Type = "NSelectDocument", LinkName = link, Doc = new[] { "plate.prt" } })["Result"]);
            Assert.Equal(new[] { "plate.prt" }, Strings(Ask(new { Type = "NGetActiveDocument", LinkName = link })["Result"]));

            JObject notOpen = Ask(new { Type = "NSelectDocument", LinkName = link, Doc = new[] { "gear.prt" } });
            Assert.Equal("Document_not_open", (string)notOpen["Error"]);
            // ErrorParamPairs holds two arrays, names first and then values, matched by position.
            Assert.Equal(new[] { new[] { "Detail" }, new[] { "gear.prt" } }, notOpen["ErrorParamPairs"].Select(Strings).ToArray());

            string model = Path.Combine(root, "gear.prt");
            File.WriteAllText(model, "");
            string saved = Path.Combine(root, "saved.prt");
            // Function 1 opens the model at Path. Function 2 saves to Path, and the saved file
            // names the model just opened.
            Assert.True((bool)Ask(new { Type = "NCadTestFunction", LinkName = link, TestFunc = 1, Path = model })["Result"]);
            Assert.True((bool)Ask(new { Type = "NCadTestFunction", LinkName = link, TestFunc = 2, Path = saved })["Result"]);
            Assert.Contains("document=" + model, File.ReadAllLines(saved));
            // After function 0, plate.prt is active again; after function 3, no document is open.
            Assert.True((bool)Ask(new { Type = "NCadTestFunction", LinkName = link, TestFunc = 0, Path = "" })["Result"]);
            Assert.Equal(new[] { "plate.prt" }, Strings(Ask(new { Type = "NGetActiveDocument", LinkName = link })["Result"]));
            Assert.True((bool)Ask(new { Type = "NCadTestFunction", LinkName = link, TestFunc = 3, Path = "" })["Result"]);
            Assert.Equal("No_document_open", (string)Ask(new { Type = "NGetActiveDocument", LinkName = link })["Error"]);
            // Function 7 is none of these, so the reply has no result.
            Assert.False((bool)Ask(new { Type = "NCadTestFunction", LinkName = link, TestFunc = 7, Path = "" })["HasResult"]);
        }

        [Fact]
        public void ExportSetsTheParametersWritesTheModelAndIdsAndTerminateRemovesIt()
        {
            const string link = "LiveLinkPTCCreoParametric";
            // Result is four arrays. Descriptions, values and units each hold one entry per
            // requested name, empty for an unknown name, and a list of warnings comes last.
            JObject info = Ask(new { Type = "NGetCadParamInfo", LinkName = link, InNames = new[] { "width", "height" } });
            string[][] parameters = info["Result"].Select(Strings).ToArray();
            Assert.Equal(new[] { "Width of the bracket", "" }, parameters[0]);
            Assert.Equal(new[] { "10", "" }, parameters[1]);
            Assert.Equal(new[] { "mm", "" }, parameters[2]);
            Assert.Equal(new[] { "Unknown parameters: height" }, parameters[3]);

            // The reply gives the description's cadidsfile value and the path of an ids file that
            // already exists.
            string[] ids = Strings(Ask(new { Type = "NUsesCadIdsFile", LinkName = link })["Result"]);
            Assert.Equal("yes", ids[0]);
            Assert.True(File.Exists(ids[1]));

            // With an empty CadIdsFilePath, the first Result array holds the length unit, an ids
            // file listing 1 bracket.prt, the written model file and a file name. The second array
            // holds the warnings.
            JObject export = Ask(new {
                Type = "NExportFromCad", LinkName = link, CadIdsFilePath = "", NeedAllBodies = true,
                ObjectTypeFilter = 8, AssocFlags = -1, ParamNames = new[] { "width", "height" }, ParamValues = new[] { "12", "3" } });
            string[][] result = export["Result"].Select(Strings).ToArray();
            string[] exports = result[0];
            Assert.Equal("mm", exports[0]);
            Assert.Equal("1 bracket.prt", File.ReadAllText(exports[1]).Trim());
            Assert.Equal("bracket.txt", exports[3]);
            string[] model = File.ReadAllLines(exports[2]);
            Assert.Contains("param.width=12|mm|Width of the bracket", model);
            Assert.Contains("filter=8", model);
            // An unknown parameter gives a warning instead of failing the export.
            Assert.Equal(new[] { "Unknown parameter height" }, result[1]);

            // Terminate answers with neither result nor error, and the model file the export wrote
            // is deleted.
            JObject terminated = Ask(new { Type = "NCadTerminate", LinkName = link });
            Assert.False((bool)terminated["HasResult"]);
            Assert.Null(terminated["Error"]);
            Assert.False(File.Exists(exports[2]));
            // The CAD session has ended: the next export fails with the plug-in's error.
            JObject failed = Ask(new {
                Type = "NExportFromCad", LinkName = link, CadIdsFilePath = ids[1], NeedAllBodies = false,
                ObjectTypeFilter = -1, AssocFlags = -1, ParamNames = new string[0], ParamValues = new string[0] });
            Assert.Equal("No_document_open", (string)failed["Error"]);
            Assert.Null(failed["Result"]);
        }

        [Fact]
        public void ExternalImportRunsTheProgramAndReportsItsFilesOrItsLog()
        {
            string program = Path.Combine(root, "import.sh");
            // Arguments: CAD type, model, search folder, output folder, log file, properties.
            File.WriteAllText(program, "#!/bin/sh\necho \"$1 $6\" > \"$5\"\n[ -f \"$2\" ] || exit 3\ncp \"$2\" \"$4/model.step\"\n");
            // The script must be executable before the import runs, so this test needs chmod and
            // sh on the machine.
            System.Diagnostics.Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
            string model = Path.Combine(root, "part.prt");
            File.WriteAllText(model, "part");

            // The CadProp entries follow the log file path as arguments, and the script writes the
            // CAD type and them to the log.
            JObject imported = Ask(new { Type = "NCadRunExternalImport", ClientPath = program, CadType = "Creo", ModelPath = model, ModelSearchDir = root, CadProp = new[] { "units=mm" } });
            // The first Result array holds the full path of the produced file and then its name.
            string[] files = Strings(imported["Result"][0]);
            Assert.Equal("model.step", files[1]);
            Assert.Equal("part", File.ReadAllText(files[0]));
            // The status bar was taken over for the operation, then given back.
            Assert.Equal(100, overriders[0].GetProgress());
            // The status bar may be given back after the reply arrives, so the test waits for the
            // second, null entry.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => overriders.Count == 2, 5000));
            Assert.Null(overriders[1]);

            // The model is missing, so the script exits with 3 before copying, and the reply
            // carries the exit code and log path instead of files.
            JObject failed = Ask(new { Type = "NCadRunExternalImport", ClientPath = program, CadType = "Creo", ModelPath = Path.Combine(root, "missing.prt"), ModelSearchDir = root, CadProp = new string[0] });
            Assert.Equal("The_external_import_failed", (string)failed["Error"]);
            string[][] pairs = failed["ErrorParamPairs"].Select(Strings).ToArray();
            Assert.Equal(new[] { "ExitCode", "TranslationLogFile" }, pairs[0]);
            Assert.Equal("3", pairs[1][0]);
            // No properties were given, so the log holds only the CAD type.
            Assert.Equal("Creo", File.ReadAllText(pairs[1][1]).Trim());
        }

        [Fact]
        public void AnUnknownOperationOrLinkOrAFailingPlugInIsAnsweredOnceEach()
        {
            // An operation of a type this client has no class of is answered with its name alone,
            // and the connection stays.
            Assert.Equal(new[] { "Operation" }, Ask(new { Type = "NCadFutureOperation", LinkName = "LiveLinkSOLIDWORKS" }).Properties().Select(p => p.Name));
            // No plug-in has the link id LiveLinkInventor, so the reply has no result.
            Assert.False((bool)Ask(new { Type = "NGetActiveDocument", LinkName = "LiveLinkInventor" })["HasResult"]);
            JObject failed = Ask(new { Type = "NCadTestFunction", LinkName = "LiveLinkSOLIDWORKS", TestFunc = 1, Path = Path.Combine(root, "none.sldprt") });
            Assert.Equal("Model_file_not_found", (string)failed["Error"]);
            // HasResult may be absent from this reply, so a missing value counts as false.
            Assert.False((bool?)failed["HasResult"] ?? false);
            // No further line arrives within half a second, so each request was answered exactly
            // once.
            Assert.Null(server.ReadLine(500));
            // The error handler recorded no refusals for any of these requests.
            Assert.Empty(errors.Refusals);
        }

        /// <summary>
        /// Records each overrider that the status bar is given (null when given back).
        /// </summary>
        sealed class StatusBar : IStatusBarBase
        {
            private readonly List<IStatusBarOverrider> overriders;

            public StatusBar(List<IStatusBarOverrider> overriders)
            {
                this.overriders = overriders;
            }

            public void SetOverrider(IStatusBarOverrider overrider)
            {
                overriders.Add(overrider);
            }
        }
    }
}
