/*
 * Exercises WebSocketBridgeCommandManager against an in-process ServerStandIn over a real socket.
 * Each test gets its own server, error recorder, manager and temporary preferences directory
 * through cs.prefsdir, and Dispose closes the manager and server and restores the property. The
 * Connect helpers replay the client's sign-in order: NewClient, then locator and credentials,
 * connect, authenticate, and the initialize steps, whose answers the tests check. Item sends LOOP
 * commands to walk a server-side list, and Read decodes returned API values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using RallaVik;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.CommunicationUtil;
using Rennetor.NData;
using Util;
using Xunit;

namespace Tests.Communication
{
    public class WebSocketBridgeCommandManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh server on its own
        /// port.
        /// </summary>
        private readonly ServerStandIn server = new ServerStandIn();
        private readonly RecordingErrorHandler errors = new RecordingErrorHandler();
        private readonly string prefsDir = Path.Combine(Path.GetTempPath(), "rennetor-prefs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved before the constructor changes it, so that Dispose can restore or clear it.
        /// </summary>
        private readonly string previousPrefsDir = SystemUtil.GetProperty("cs.prefsdir");
        private readonly WebSocketBridgeCommandManager manager;

        public WebSocketBridgeCommandManagerTests()
        {
            // Set before the manager is built, so anything that reads cs.prefsdir during the test
            // sees the temporary directory.
            SystemUtil.SetProperty("cs.prefsdir", prefsDir);
            manager = new WebSocketBridgeCommandManager(new ICommandAnswerHandler[] { new CommonCommandAnswerHandler(new FileManager(null), null) }, null, errors);
        }

        public void Dispose()
        {
            manager.Dispose();
            server.Dispose();
            if (previousPrefsDir == null)
                SystemUtil.ClearProperty("cs.prefsdir");
            else
                SystemUtil.SetProperty("cs.prefsdir", previousPrefsDir);
            // The directory exists only if something wrote preferences into it.
            if (Directory.Exists(prefsDir))
                Directory.Delete(prefsDir, true);
        }

        /// <summary>
        /// The model API's connect sequence; the answers of the steps after signing in.
        /// </summary>
        private List<CommandAnswer> Connect(string password, ClientType clientType = ClientType.NORMAL)
        {
            // Uses the class's own manager and the first test user.
            return Connect(manager, "alice", password, clientType);
        }

        private List<CommandAnswer> Connect(WebSocketBridgeCommandManager manager, string user, string password, ClientType clientType = ClientType.NORMAL)
        {
            CsServerLocator locator = CsServerLocator.of("localhost", server.Port, false);
            // NewClient comes before Server, Username and PasswordHash are set. The desktop branch
            // calls it a second time to request a new session.
            manager.NewClient(locator, clientType, null, null, null);
            manager.Server = locator;
            manager.Username = user;
            // The password is handed over only as SecurityUtil.Encrypt's output, turned back into
            // a string.
            manager.PasswordHash = new string(SecurityUtil.Encrypt(password.ToCharArray()));
            if (clientType == ClientType.DESKTOP)
            {
                // A desktop client first has an application session started, then moves there.
                manager.RunAndWait(new ConnectCommand());
                manager.RunAndWait(AutenticateCommandBase.create(manager, null, null));
                // The service command's answer goes through handleServiceAnswer before a new
                // desktop session is requested.
                manager.handleServiceAnswer(manager.RunAndWait(new ServiceCommand(null, new int[] { 80 })));
                // NewClient with a request string returns JSON for the new session, and its uris
                // list is what ReInitDesktopServerConnection connects to.
                var session = Rennetor.Communication.Util.JSONConverter.fromJSON(manager.NewClient(locator, ClientType.DESKTOP, "new=VELTELIX|VELTELIX Client"));
                // The JSON converter yields the uris as a List<object>, so each one is cast to
                // string before the array is built.
                manager.ReInitDesktopServerConnection(((List<object>)session["uris"]).ConvertAll(uri => (string)uri).ToArray(), clientType, null);
            }
            // Connect and authenticate run here for every client type; for a desktop client this
            // is the second sign-in, now in the new session.
            manager.RunAndWait(new ConnectCommand());
            manager.RunAndWait(AutenticateCommandBase.create(manager, null, null));
            var answers = new List<CommandAnswer>();
            answers.Add(manager.RunAndWait(new InitializeSystemPropertiesCommand()));
            answers.Add(manager.RunAndWait(new InitializePreferencesCommand()));
            var history = new List<string>();
            var nameAndPassword = new List<string>();
            // Fills both lists for this locator, and INITIALIZE then carries them as arrays.
            ConnectionPreferences.setConnectionPreferences(history, nameAndPassword, locator);
            answers.Add(manager.RunAndWait(new BasicInitializeCommand(BridgeCommand.CommandType.INITIALIZE, false, history.ToArray(), nameAndPassword.ToArray())));
            answers.Add(manager.RunAndWait(new BasicPostInitializeCommand(BridgeCommand.CommandType.POST_INITIALIZE)));
            answers.Add(manager.RunAndWait(new APIConnectFinalizedCommand()));
            // Only the five answers after sign-in are returned and the connect and authenticate
            // answers are dropped, so a failed sign-in shows up as errors on these.
            return answers;
        }

        [Fact]
        public void ConnectsAndSignsInInTheModelApisOrder()
        {
            foreach (CommandAnswer answer in Connect("secret"))
                Assert.Null(answer.Error);
            Assert.True(manager.IsConnected);
            Assert.Empty(errors.CommunicationErrors);
            Assert.Empty(errors.Refusals);

            // The connect sequence stored the locator's host and port, which are read back here
            // through ConnectionPreferences.
            var stored = ConnectionPreferences.GetConnectionPreferences();
            Assert.Equal("localhost", stored.HostName);
            // UnEncryptedPort is a string, so the port is compared as text.
            Assert.Equal(server.Port.ToString(), stored.UnEncryptedPort);
        }

        [Fact]
        public void ADesktopClientSignsInAgainInItsNewSession()
        {
            foreach (CommandAnswer answer in Connect("secret", ClientType.DESKTOP))
                Assert.Null(answer.Error);
            // SessionInfo reflects the session reached through ReInitDesktopServerConnection and
            // the second sign-in.
            Assert.Equal("alice", manager.SessionInfo["user"]);
            Assert.Empty(errors.CommunicationErrors);
            Assert.Empty(errors.Refusals);
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            List<CommandAnswer> answers = Connect("wrong");

            // Every step after the failed sign-in is also refused with Not_authenticated, so the
            // filter must leave exactly one refusal: the sign-in's own.
            Assert.Equal("Invalid_username_or_password", Assert.Single(errors.Refusals, e => e.Message != "Not_authenticated").Message);
            // All five answers after sign-in carry the same error text.
            Assert.All(answers, answer => Assert.Equal("Not_authenticated", answer.Error));
        }

        [Fact]
        public void AnswersComeFromWhatWasSentBefore()
        {
            Connect("secret");
            // Creates a model tagged m1, and the returned handle is what On(model) targets in
            // later calls.
            NAPIReturnValue model = manager.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_UTIL_CALL, "create", 0, "m1")).APIReturnValue;
            Assert.Equal("com.rennetor.model.ModelImpl", model.ClassName);
            // The server's tag list now holds the new model, which shows the create took effect.
            Assert.Equal(new[] { "m1" }, Read(manager.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_UTIL_CALL, "tags")), DataTypeSerializer.readStringArray));

            manager.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_METHOD_CALL, "set", 0, "name", 0, "value1").On(model));
            // The value set by the previous call comes back, so the server kept state between
            // calls.
            Assert.Equal("value1", Read(manager.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_METHOD_CALL, "getString", 0, "name").On(model)), DataTypeSerializer.readString));

            // An object created in a list, then listed item by item.
            NAPIReturnValue list = manager.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_METHOD_CALL, "geom").On(model)).APIReturnValue;
            // Creating through the list returns the new object, and the LOOP item's ObjectID must
            // match it.
            NAPIReturnValue created = manager.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_METHOD_CALL, "create", 0, "geom1").On(list)).APIReturnValue;
            // OrigSize 1 with item 0 asks for the first element of a list the caller knows to hold
            // one element.
            NAPIReturnValue first = Item(list, 1, 0).APIReturnValue;
            Assert.Equal(created.ObjectID, first.ObjectID);
            // The model API declares the geometry list's create to return a geometry sequence.
            Assert.Equal("com.rennetor.model.GeomSequenceImpl", first.ClassName);
            // Item 1 of a one-element list is past the end, so the answer is the single DATA_NULL
            // byte, which Read turns into null.
            Assert.Null(Read(Item(list, 1, 1), DataTypeSerializer.readInt));
            // With OrigSize 0, item 0 comes back as the int 1 rather than an object handle.
            Assert.Equal(1, Read(Item(list, 0, 0), DataTypeSerializer.readInt));
        }

        [Fact]
        public void TheErrorHandlerHearsWhenTheServerIsGone()
        {
            Connect("secret");
            server.Dispose();

            // Polls up to 50 times at 100 ms, about five seconds, because the loss is reported
            // asynchronously.
            for (int i = 0; i < 50 && errors.CommunicationErrors.Count == 0; i++)
                Thread.Sleep(100);
            Assert.IsType<CsException>(Assert.Single(errors.CommunicationErrors));
            Assert.False(manager.IsConnected);
            // Once disconnected, a command gets a null answer instead of throwing, and the failure
            // is reported as a second communication error.
            Assert.Null(manager.RunAndWait(new SavePreferencesCommand()));
            Assert.Equal(2, errors.CommunicationErrors.Count);
        }

        [Fact]
        public void ChangesByAnotherClientArePushedToTheHandlers()
        {
            // Manager is set only after the manager exists, because each needs the other.
            var heard = new RecordingAnswerHandler(null);
            var notified = new WebSocketBridgeCommandManager(new ICommandAnswerHandler[] { heard }, null, errors);
            heard.Manager = notified;
            try
            {
                Connect(notified, "alice", "secret");
                // The notified client registers for conflict notifications before the other client
                // changes anything.
                notified.RunAndWait(new ConflictNotificationCommand(true));
                Connect(manager, "alice", "secret");
                NAPIReturnValue model = manager.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_UTIL_CALL, "create", 0, "m1")).APIReturnValue;
                manager.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_METHOD_CALL, "set", 0, "name", 0, "value1").On(model));

                // The conflict is cleared, as the model API does, and the server names the model to refresh.
                Assert.True(heard.Refreshed.Wait(5000));
                Assert.Equal(new[] { "m1" }, heard.RefreshDueToConflicts);
            }
            finally
            {
                notified.Dispose();
            }
        }

        [Fact]
        public void AnotherUsersCallsAreLockedOut()
        {
            Connect("secret");
            var heard = new RecordingAnswerHandler(null);
            // A second user signs in while the first still holds the server.
            using (var bob = new WebSocketBridgeCommandManager(new ICommandAnswerHandler[] { heard }, null, errors))
            {
                Connect(bob, "bob", "pw");
                CommandAnswer answer = bob.RunAndWait(new ApiCall(BridgeCommand.CommandType.API_UTIL_CALL, "tags"));

                // The call is refused as Locked with no return value, and the answer handler
                // learns who holds the lock.
                Assert.Equal(ServerAnswerType.Locked, answer.ServerAnswer());
                Assert.Null(answer.APIReturnValue);
                Assert.Equal("alice", heard.LockedBy.UserName);
                // IsServerLocked is kept per manager: only the refused client sees the server as
                // locked.
                Assert.True(bob.IsServerLocked());
                Assert.False(manager.IsServerLocked());
            }
        }

        /// <summary>
        /// The desktop's connect step: the sign-in carries the callbacks, and the Locked answer
        /// runs the take-over with the holder's session, which a new client names to end it.
        /// </summary>
        [Fact]
        public void ASignInToAHeldServerRunsItsTakeOverWhichEndsTheHoldersSession()
        {
            Connect("secret");
            CsServerLocator locator = CsServerLocator.of("localhost", server.Port, false);
            using (var bob = new WebSocketBridgeCommandManager(null, null, errors))
            using (var takingOver = new WebSocketBridgeCommandManager(null, null, errors))
            {
                // Lets the test wait until the unlock callback has run.
                var tookOver = new ManualResetEventSlim();
                var unlock = new UnlockServerCallback(session =>
                {
                    // The refused client is closed before the new client names the holder's
                    // session.
                    bob.Dispose();
                    takingOver.NewClient(locator, ClientType.NORMAL, null, null, session);
                    tookOver.Set();
                }, null);
                bob.NewClient(locator, ClientType.NORMAL, null);
                bob.Username = takingOver.Username = "bob";
                bob.PasswordHash = takingOver.PasswordHash = new string(SecurityUtil.Encrypt("pw".ToCharArray()));
                bob.RunAndWait(new ConnectCommand());
                // The busy and unlock callbacks travel with the authenticate command, and the
                // Locked answer is what runs unlock.
                CommandAnswer answer = bob.RunAndWait(AutenticateCommandBase.create(bob, new ServerBusyCallback(null, null), unlock));

                Assert.Equal(ServerAnswerType.Locked, answer.ServerAnswer());
                Assert.True(tookOver.Wait(5000));
                // The first user's manager loses its connection once its session has been ended.
                Assert.True(SpinWait.SpinUntil(() => !manager.IsConnected, 5000));
                takingOver.RunAndWait(new ConnectCommand());
                // With the holder gone, the new client signs in and gets Done instead of Locked.
                Assert.Equal(ServerAnswerType.Done, takingOver.RunAndWait(AutenticateCommandBase.create(takingOver, null, null)).ServerAnswer());
            }
        }

        private CommandAnswer Item(NAPIReturnValue list, int origSize, int item)
        {
            // LOOP addresses one element of a list by model and object id, the size the caller
            // assumes and the item index.
            BridgeCommand loop = new BridgeCommand(BridgeCommand.CommandType.LOOP);
            loop.AddParameter("ModelID", list.ModelID);
            loop.AddParameter("ObjectID", list.ObjectID);
            loop.AddParameter("OrigSize", origSize);
            loop.AddParameter("Item", item);
            return manager.RunAndWait(loop);
        }

        /// <summary>
        /// A returned value as the model API reads it: the type code, the set marker, the value.
        /// </summary>
        private static object Read<T>(CommandAnswer answer, Func<Stream, T> read)
        {
            byte[] value = answer.APIReturnValue.Value;
            // A null value comes as a single DATA_NULL byte with no type code in front.
            if (value.Length == 1 && value[0] == DataTypeSerializer.DATA_NULL)
                return null;
            MemoryStream stream = new MemoryStream(value);
            // The type code is read only to move past it, and the next byte, the set marker, is
            // skipped the same way.
            DataTypeSerializer.readInt(stream);
            stream.ReadByte();
            // Returns object, so an int result is boxed, and a null answer can be returned from
            // the same method.
            return read(stream);
        }
    }
}
