/*
 * Exercises the ModelUtil static API against a test server reached through ApiConnection. It
 * covers the refusal to connect outside Excel, creating, finding, saving, loading and removing
 * models, the proxy types returned along the model tree, list enumeration, and notice of changes
 * made by another client. It also covers a server held by another user, preferences, licence
 * queries and disconnecting. The tests use ModelUtil at once without connecting, so constructing
 * ApiConnection leaves the static API connected, and every test depends on that shared static
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.NData;
using Tests.Communication;
using Util;
using VelteLix;
using VelteLix.Engine;
using VelteLix.PhysicsPkg;
using VelteLix.Util;
using Xunit;

namespace Tests.ModelApi
{
    /// <summary>
    /// xUnit creates an instance for each test, so each test gets its own connection and Dispose
    /// releases it afterwards.
    /// </summary>
    public class ModelUtilTests : IDisposable
    {
        private readonly ApiConnection connection = new ApiConnection();

        public void Dispose()
        {
            connection.Dispose();
        }

        [Fact]
        public void ConnectIsRefusedOutsideExcel()
        {
            // Disconnecting first means the refused connect cannot leave a manager behind;
            // CommandManager stays null.
            ModelUtil.disconnect();

            CsException refused = Assert.Throws<CsException>(() => ModelUtil.connect("localhost", connection.Server.Port, "alice", "secret"));

            Assert.Equal("The_VELTELIX_can_only_run_in_an_Excel_add-in", refused.Message);
            Assert.Null(APIEngine.CommandManager);
        }

        [Fact]
        public void ModelsAreCreatedFoundSavedLoadedAndRemoved()
        {
            Model first = ModelUtil.create("m1");
            Assert.IsType<ModelImpl>(first);
            // With m1 taken, uniquetag("m") gives m2, and createUnique then creates the model
            // under that tag.
            Assert.Equal("m2", ModelUtil.uniquetag("m"));
            Model second = ModelUtil.createUnique("m");
            Assert.Equal(new[] { "m1", "m2" }, ModelUtil.tags());
            Assert.Equal(second, ModelUtil.model("m2"));

            first.param().set("L", "2[m]");
            string file = Path.Combine(Tests.RallaVik.TestInstall.Root, "m1.json");
            first.save(file);
            // Removing m1 leaves m2, and loading the saved file under a new tag restores the
            // parameter expression as written.
            ModelUtil.remove("m1");
            Assert.Equal(new[] { "m2" }, ModelUtil.tags());
            Model loaded = ModelUtil.load("copy", file);
            Assert.Equal("2[m]", loaded.param().get("L"));

            ModelUtil.clear();
            Assert.Empty(ModelUtil.tags());
            // The server's refusal reaches the caller as the API's exception.
            Assert.Equal("No_model_with_tag m1", Assert.Throws<CsServerException>(() => ModelUtil.model("m1")).Message);
        }

        [Fact]
        public void CallsOnTheModelTreeReturnTheDeclaredProxies()
        {
            Model model = ModelUtil.create("tree");

            Assert.IsType<ModelParamImpl>(model.param());
            model.param().set("w", "3[cm]");
            Assert.Equal("3[cm]", model.param().get("w"));
            Assert.Equal(new[] { "width" }, model.param().rename("w", "width").varnames());
            // evaluate converts into the unit asked for: 3[cm] read in cm gives 3.0.
            Assert.Equal(3.0, model.param().evaluate("width", "cm"));

            Study study = model.study().create("std1");
            Assert.IsType<StudyImpl>(study);
            Assert.Equal(study, model.study("std1"));
            Assert.Equal(study, model.study().get("std1"));
            Assert.IsType<SolverSequenceListImpl>(model.sol());
            Assert.IsType<SolverSequenceImpl>(model.sol().create("sol1"));
            study.create("stat", "Stationary");
            study.run();
            // sol1 was created directly on the model, so the sequence the Stationary step brings
            // after run is reported as sol2.
            Assert.Equal(new[] { "sol2" }, study.getSolverSequences("Stationary"));

            NumericalFeature average = model.result().numerical().create("av1", "AvSurface");
            Assert.IsType<NumericalFeatureImpl>(average);
            average.set("coords", new double[] { 0.5, 1.5 });
            Assert.Equal(new double[] { 0.5, 1.5 }, average.getDoubleArray("coords"));
            // set returns the feature itself, so calls chain.
            average.set("data", "dset1").set("expr", "width");
            // getReal nests one level and getData two, each holding the single value 3.0 of width.
            Assert.Equal(new[] { new[] { 3.0 } }, average.getReal());
            Assert.Equal(new[] { new[] { new[] { 3.0 } } }, average.getData());
            // remove returns the parameter list, which is now empty.
            Assert.Empty(model.param().remove("width").varnames());

            // Server classes of the physics package come back as PhysicsPkg proxies.
            Assert.IsType<PhysicsImpl>(model.physics().create("ht", "HeatTransfer", "geom1"));
        }

        [Fact]
        public void ForeachWalksAListAndFailsWhenTheListChanges()
        {
            StudyList studies = ModelUtil.create("lists").study();
            studies.create("a");
            studies.create("b");

            Assert.Equal(new[] { "a", "b" }, studies.Select(study => study.tag()).ToArray());

            // Creating a study while enumerating makes the next step of the enumeration throw, as
            // with a changed .NET list.
            InvalidOperationException changed = Assert.Throws<InvalidOperationException>(() =>
            {
                foreach (Study study in studies)
                    studies.create("c");
            });
            Assert.Equal("List has been modified.", changed.Message);
        }

        [Fact]
        public void AModelChangedByAnotherClientIsReported()
        {
            ModelUtil.create("shared");
            var heard = new RecordingChangedHandler();
            ModelUtil.setModelChangedHandler(heard);

            using (WebSocketBridgeCommandManager other = connection.SignIn("alice", "secret"))
            {
                // The util call returns the model's handle, which the following method call
                // targets through On to set a parameter as the second client.
                NAPIReturnValue model = other.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_UTIL_CALL, "model", 0, "shared")).APIReturnValue;
                other.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_METHOD_CALL, "set", 0, "a", 0, "1").On(model));
            }

            // The notice arrives from the server asynchronously, so the test waits up to five
            // seconds on the handler's event.
            Assert.True(heard.Changed.Wait(5000));
            Assert.Equal(new[] { "shared" }, heard.Tags);
        }

        [Fact]
        public void ACallOnAServerHeldByAnotherUserWaitsForItThenFails()
        {
            ModelUtil.disconnect();
            using (connection.SignIn("bob", "pw"))
            {
                // The sign-in already hears that bob holds the server; with a busy handler it goes on.
                var busy = new RecordingBusyHandler();
                ModelUtil.setServerBusyHandler(busy);
                connection.Connect();

                // The call waits for the server through the busy handler and then fails with the
                // not-in-use message key. The exception's first parameter set, after its leading
                // pair, names the user holding the server.
                CsException inUse = Assert.Throws<CsException>(() => ModelUtil.tags());

                Assert.Equal("Server_is_in_use_by_another_client", inUse.Message);
                Assert.Equal(new[] { Tuple.Create("Username", "bob") }, inUse.ParameterPairs[0].Skip(1));
                Assert.Equal("bob", busy.User);
                Assert.True(busy.StillBusy);
                // Without a busy handler the call fails at once.
                ModelUtil.setServerBusyHandler(null);
                Assert.Equal("Server_is_in_use_by_another_client", Assert.Throws<CsException>(() => ModelUtil.tags()).Message);
            }
        }

        [Fact]
        public void PreferencesAreSetListedAndSaved()
        {
            // Preferences are read back as set, listed as name=value, and saved into the server's
            // settings file as a JSON pair.
            ModelUtil.setPreference("tolerance", "1e-6");

            Assert.Equal("1e-6", ModelUtil.getPreference("tolerance"));
            Assert.Contains("tolerance=1e-6", ModelUtil.listPreferences());
            ModelUtil.savePreferences();
            Assert.Contains("\"tolerance\": \"1e-6\"", File.ReadAllText(connection.Server.SettingsFile));
        }

        [Fact]
        public void TheServerHoldsNoLicence()
        {
            Assert.False(ModelUtil.hasProduct("HEATTRANSFER"));
            Assert.False(ModelUtil.checkoutLicense("HEATTRANSFER"));
            Assert.False(ModelUtil.hasProductForFile("model.mph"));
        }

        [Fact]
        public void DisconnectClosesTheManager()
        {
            // Disconnecting closes the manager and clears CommandManager. Later calls,
            // savePreferences included, then fail with the not-connected key rather than a null
            // reference.
            ModelUtil.disconnect();

            Assert.False(connection.Manager.IsConnected);
            Assert.Null(APIEngine.CommandManager);
            Assert.Equal("Not_connected_to_a_server", Assert.Throws<CsException>(() => ModelUtil.tags()).Message);
            Assert.Equal("Not_connected_to_a_server", Assert.Throws<CsException>(() => ModelUtil.savePreferences()).Message);
        }

        /// <summary>
        /// Records what the busy callbacks receive: the holder's user name before waiting, and
        /// whether the server was still busy after.
        /// </summary>
        private sealed class RecordingBusyHandler : ServerBusyHandler
        {
            public string User;
            public bool StillBusy;

            public RecordingBusyHandler() : base(1500)
            {
            }

            public override void PreWaitForServer(string hostName, string userName)
            {
                User = userName;
            }

            public override void PostWaitForServer(bool serverStillBusy)
            {
                StillBusy = serverStillBusy;
            }
        }

        private sealed class RecordingChangedHandler : ModelChangedHandler
        {
            /// <summary>
            /// Lets the test block until the notice comes in on whatever thread delivers it; Tags
            /// is written before Set so the test sees it once the wait returns.
            /// </summary>
            public readonly ManualResetEventSlim Changed = new ManualResetEventSlim();
            public string[] Tags;

            public void HandleModelChangeOnServer(ModelChangeInfo modelChangeInfo)
            {
                Tags = modelChangeInfo.ModelTags;
                Changed.Set();
            }
        }
    }
}
