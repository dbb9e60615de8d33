/*
 * Shows a WPF connect dialog that collects server, port, encryption and credentials, prefilled
 * from saved connection preferences and the stored user-to-password map, and turns an OK click
 * into a connection. handleOkClick builds a CsServerLocator and a password hash, and Connect then
 * creates a WebSocketBridgeCommandManager, installs it on MainWindow, registers the client and
 * runs the ApplyOperations in order. Depending on the client type the server reports, Connect then
 * opens a server browser, launches an application session asynchronously, fails, or registers a
 * reconnect handler. Saved credentials and the known-hosts file are written at the end of Connect,
 * so they are skipped when an apply step exits early or an exception propagates. Closing the
 * window clears App.ConnectWindow and may run an abort command or shut the application down.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.IO;
using System.Windows.Threading;
using Util;
using Communication.Communication;
using System.Threading.Tasks;
using System.Windows.Input;

namespace IxteTia
{
	public partial class ConnectWindow : Window
	{
		/// <summary>
		/// Holds the saved username-to-password-hash map and the default username; the constructor
		/// reads it and Connect writes it back.
		/// </summary>
		RallaVik.FileUserManager UserManager;
		/// <summary>
		/// Values prefilled into the form; handleOkClick compares against them so that an unchanged
		/// stored hash is sent as is rather than encoded again.
		/// </summary>
		string DefaultUser;
		string DefaultPasswordHash;
		/// <summary>
		/// Set when handleOkClick starts; it is cleared only when that call throws or an apply step
		/// reports SERVER_BUSY, so after a successful connection further OK clicks are ignored.
		/// </summary>
		bool isApplying;

		public delegate void AfterServerBusyHookDelegate();

		/// <summary>
		/// handleOkClick sets this, in application-client mode with cs.applicationserver set, to a
		/// closure that reruns Connect with the same server and credentials; a failed OK clears it
		/// again.
		/// </summary>
		public AfterServerBusyHookDelegate AfterServerBusyHookRunnable
		{
			get;
			set;
		}

		public MainWindow MainWindow
		{
			get; set;
		}

		/// <summary>
		/// When true, OnClosed shuts the application down if the dialog closes without DialogResult
		/// true.
		/// </summary>
		public bool ExitOnCancel { get; set; }

		/// <summary>
		/// Steps run in order by Connect and LaunchApplicationServerAsync after the client is
		/// registered. CancelClick sets this to null, and Connect then throws before creating a
		/// manager.
		/// </summary>
		public IConnectWindowApplyOperation[] ApplyOperations
		{
			private get;
			set;
		}

		/// <summary>
		/// Optional; OnClosed runs it on the current command manager while RestoreOnAbort is true.
		/// The parameterless constructor leaves it null.
		/// </summary>
		IxteTia.Bridge.AbortedConnectCommand abortConnectCommand;
		public bool RestoreOnAbort
		{
			get;
			set;
		}

		/// <summary>
		/// One host name per line; IsKnownServer matches whole lines against the host and
		/// AddKnownServer appends to it.
		/// </summary>
		static string KnownHostsFile = Path.Combine(RallaVik.SystemUtil.getSettingsDirName(), "knownhosts.prefs");

		/// <summary>
		/// Default operations connect and then initialize, with no abort command.
		/// </summary>
		public ConnectWindow() : this(
			new IConnectWindowApplyOperation[] { new ConnectApplyOperation(), new InitializeApplyOperation(null, null) }, null)
		{
		}

		/// <summary>
		/// Port texts shown while PortType is Default; the constructor replaces them with any
		/// non-null values from the connection preferences.
		/// </summary>
		string DefaultUnencryptedPort = "2036";
		string DefaultEncryptedPort = "2037";

		public ConnectWindow(IConnectWindowApplyOperation[] applyOperations, IxteTia.Bridge.AbortedConnectCommand abortConnectCommand)
		{
			ApplyOperations = applyOperations;
			this.abortConnectCommand = abortConnectCommand;
			this.InitializeComponent();
			Icon = Controls.WidgetUtil.GetSmallLogo();
			// The encryption checkbox is made visible only when running as the application client.
			if (RallaVik.SystemUtil.IsApplicationClient()) {
				Encryption.Visibility = Visibility.Visible;
			}

			Title = RallaVik.FlLocale.getString(GetTitle(), true);
			ServerGroup.Header = RallaVik.FlLocale.getString("Server");
			ServerLabel.Content = RallaVik.FlLocale.getString("Server") + ":";
			PortLabel.Content = RallaVik.FlLocale.getString("Port") + ":";
			UserGroup.Header = RallaVik.FlLocale.getString("User");
			UsernameLabel.Content = RallaVik.FlLocale.getString("Username") + ":";
			PasswordLabel.Content = RallaVik.FlLocale.getString("Password") + ":";
			Remember.Content = RallaVik.FlLocale.getString("Remember_username_and_password");
			Encryption.Content = RallaVik.FlLocale.getString("Encryption");
			Ok.Content = RallaVik.FlLocale.getString("OK");
			Cancel.Content = RallaVik.FlLocale.getString("Cancel");
			var item = PortType.Items[0] as ComboBoxItem;
			item.Content = RallaVik.FlLocale.getString("Default");
			item = PortType.Items[1] as ComboBoxItem;
			item.Content = RallaVik.FlLocale.getString("Manual");

			Server.GotFocus += (s, e) => Server.SelectAll();
			Username.GotFocus += (s, e) => Username.SelectAll();
			Port.GotFocus += (s, e) => Port.SelectAll();
			Password.GotFocus += (s, e) => Password.SelectAll();

			var defaultServer = "localhost";
			int defaultPortType = 0;
			var defaultEncryption = false;

			var connectPrefs = Rennetor.Communication.ConnectionPreferences.GetConnectionPreferences();
			if (connectPrefs.HostName != null)
				defaultServer = connectPrefs.HostName;
			// A stored port type outside the combo box range is ignored, and index 0 (Default)
			// stays selected.
			if (connectPrefs.PortType >= 0 && connectPrefs.PortType < PortType.Items.Count)
				defaultPortType = connectPrefs.PortType;
			if (connectPrefs.EncryptedPort != null)
				DefaultEncryptedPort = connectPrefs.EncryptedPort;
			if (connectPrefs.UnEncryptedPort != null)
				DefaultUnencryptedPort = connectPrefs.UnEncryptedPort;
			defaultEncryption = connectPrefs.Encryption;

			Server.Text = defaultServer;
			(PortType.Items[defaultPortType] as ComboBoxItem).IsSelected = true;
			if (defaultEncryption)
				Port.Text = DefaultEncryptedPort;
			else
				Port.Text = DefaultUnencryptedPort;
			Encryption.IsChecked = defaultEncryption;
			// With Default selected, this overwrites Port.Text with the default for the current
			// encryption state and disables the box.
			UpdatePortState();

			UserManager = new RallaVik.FileUserManager();
			DefaultUser = UserManager.DefaultUsername;
			DefaultPasswordHash = null;
			// If the saved default user is null or has no stored hash, the first entry the
			// enumerator yields is used instead; with an empty map the fields stay blank.
			if (UserManager.UserToPassword.Count > 0) {
				if (DefaultUser == null || !UserManager.UserToPassword.ContainsKey(DefaultUser)) {
					var e = UserManager.UserToPassword.GetEnumerator();
					e.MoveNext();
					DefaultUser = e.Current.Key;
					DefaultPasswordHash = e.Current.Value;
				} else {
					DefaultPasswordHash = UserManager.UserToPassword[DefaultUser];
				}
				Username.Text = DefaultUser;
				// The stored hash itself goes into the password box, which is why handleOkClick
				// checks for it before encoding.
				Password.Password = DefaultPasswordHash;
			}

			// The unknown-server warning stays hidden until SetInitialSettings finds an unknown
			// host.
			WarningGroup.Visibility = Visibility.Collapsed;
			WarningIcon.Source = Controls.WidgetUtil.SystemWarning;
			WarningLabel.Text = RallaVik.FlLocale.getString("RENNETOR_Client_has_not_connected_to_this_server_before_Connecting_to_unknown_servers_can_potentially_harm_your_computer_Only_proceed_if_you_trust_the_owner_of_the_server");
			AlwaysWarnForThisHost.Content = RallaVik.FlLocale.getString("Always_ask_before_connecting_to_this_server");

			RestoreOnAbort = true;
		}

		static string GetTitle()
		{
			return RallaVik.SystemUtil.IsApplicationClient() ?
				"Connect_to_RENNETOR_Server" :
				"Connect_to_RENNETOR_Multiphysics_server";
		}

		/// <summary>
		/// Uses operations that reinitialize the session, passes the stale token on to NewClient,
		/// and makes the new manager use the reconnect timeout settings.
		/// </summary>
		internal static ConnectWindow CreateReconnectWindow(MainWindow mainWindow, string staleSessionToken)
		{
			return new ConnectWindow(
				GetReconnectOperations(), null)
			{
				MainWindow = mainWindow,
				staleSessionToken = staleSessionToken,
				overriddenTimeoutSettings = Rennetor.Communication.ChannelBasedCommandManager.TimeoutSettings.RECONNECT
			};
		}

		static IConnectWindowApplyOperation[] GetReconnectOperations()
		{
			var disconnectInfo = new Rennetor.NData.NDisconnectInfo()
			{
				ModelPath = "",
				BlockedLicenses = new string[0],
				Licenses = new string[0],
				NoTestLicenses = new string[0],
			};

			return new IConnectWindowApplyOperation[] {
				new ConnectApplyOperation(),
				new ReInitializeApplyOperation(new InitializeApplyOperation(disconnectInfo, null))
			};
		}

		/// <summary>
		/// Locks the server fields so only the credentials can change. A differing port switches
		/// PortType to Manual, and a different user clears the password so the old hash is not sent
		/// for them. The warning shows unless trustedServer is true or the host is already listed
		/// as known.
		/// </summary>
		public void SetInitialSettings(CsServerLocator server, string user, bool trustedServer)
		{
			if (server != null) {
				Server.Text = server.getServerText();
				if (!trustedServer && !IsKnownServer(server)) {
					WarningGroup.Visibility = Visibility.Visible;
				}
				if (Port.Text != server.getPort().ToString()) {
					Port.Text = server.getPort().ToString();
					(PortType.Items[1] as ComboBoxItem).IsSelected = true;
				}
				if (user != null && Username.Text != user) {
					Username.Text = user;
					Password.Password = "";
				}
				Encryption.IsChecked = server.getEncryption();

				Server.IsEnabled = false;
				Port.IsEnabled = false;
				PortType.IsEnabled = false;
				Encryption.IsEnabled = false;
			}
		}

		void OkClick(object sender, RoutedEventArgs e)
		{
			this.handleOkClick();
		}

		/// <summary>
		/// Passed to NewClient and to ReInitDesktopServerConnection; within this class only
		/// CreateReconnectWindow sets it.
		/// </summary>
		string staleSessionToken;

		/// <summary>
		/// Set by DisconnectOtherClient and passed to NewClient on the next attempt.
		/// </summary>
		string disconnectSessionToken;

		/// <summary>
		/// Null keeps the manager's own timeouts.
		/// </summary>
		Rennetor.Communication.ChannelBasedCommandManager.TimeoutSettings overriddenTimeoutSettings = null;
		
		/// <summary>
		/// int.Parse throws on a non-numeric port; that reaches the catch below, which resets the
		/// flags before rethrowing.
		/// </summary>
		private void handleOkClick()
		{
			if (this.isApplying) return;
			this.isApplying = true;

			try {
				var server = CsServerLocator.of(Server.Text, int.Parse(Port.Text), Encryption.IsChecked == true);
				var user = Username.Text;
				var passwordHash = Password.Password;
				// An unchanged prefilled user and hash are sent as stored. Any other password is
				// encoded, with ProtectedDataUtil when encryption is checked and SecurityUtil
				// otherwise.
				if (string.Equals(user, DefaultUser) && string.Equals(passwordHash, DefaultPasswordHash)) {
				} else if (Encryption.IsChecked == true) {
					passwordHash = ProtectedDataUtil.encryptLocalData(passwordHash);
				} else {
					passwordHash = new string(RallaVik.SecurityUtil.Encrypt(passwordHash.ToCharArray()));
				}

				if (RallaVik.SystemUtil.IsApplicationClient() &&
					RallaVik.SystemUtil.GetProperty("cs.applicationserver") != null) {
					this.AfterServerBusyHookRunnable = () => {
						this.Connect(server, user, passwordHash);
					};
				}

				this.Connect(server, user, passwordHash);
			} catch (Exception) {
				// Exceptions can happen (typically timeout).
				// Make sure that we can reinitialize the form.
				// And rethrow to propagate error dialog.
				this.AfterServerBusyHookRunnable = null;
				this.isApplying = false;
				throw;
			}
		}

		/// <summary>
		/// Reads the whole file on each call and matches exact lines only; a missing file means the
		/// host is unknown.
		/// </summary>
		public static bool IsKnownServer(CsServerLocator server)
		{
			if (System.IO.File.Exists(KnownHostsFile)) {
				var servers = File.ReadAllLines(KnownHostsFile);
				return Array.IndexOf(servers, server.getHost()) != -1;
			}
			return false;
		}

		private static void AddKnownServer(CsServerLocator server)
		{
			// Appends without checking for an existing entry, so a host can be listed more than
			// once; IsKnownServer still matches it.
			File.AppendAllText(KnownHostsFile, server.getHost() + Environment.NewLine);
		}

		public bool TryConnectWithInitialSettings()
		{
			// Calls handleOkClick without showing the dialog; any failure, a step that ends
			// SERVER_BUSY (busy, or held by another client: isApplying cleared) included, is
			// reported as false and the progress is always stopped.
			StartProgress();
			try {
				this.handleOkClick();
			} catch (Exception) {
				// Exception might happen if no connection is made
				return false;
			} finally {
				SeparateThreadProgressHandler.StopProgress();
			}

			return this.isApplying;
		}

		/// <summary>
		/// Stores the token of the session to disconnect and reruns the OK path with the current
		/// form values. Because handleOkClick returns at once while isApplying is true, this
		/// proceeds only after an earlier attempt cleared the flag.
		/// </summary>
		internal void DisconnectOtherClient(string disconnectSessionToken)
		{
			this.disconnectSessionToken = disconnectSessionToken;
			this.handleOkClick();
		}
		
		/// <summary>
		/// A null hash for a named user is looked up in the saved map, and an unknown user throws.
		/// The new manager is installed on MainWindow before NewClient and the apply steps run. On
		/// failure MainWindow gets a NullBridgeCommandManager and the new manager is disposed.
		/// </summary>
		public void Connect(CsServerLocator server, string user, string passwordHash)
        {
			if (user != null && passwordHash == null) {
				if (!this.UserManager.UserToPassword.TryGetValue(user, out passwordHash))
					throw new RallaVik.CsException("Unknown user: " + user);
			}

			if (this.ApplyOperations == null)
				throw new NullReferenceException("ApplyOperations must be set before opening the connect window.");

			// Progress starts here only while the dialog is showing; TryConnectWithInitialSettings
			// starts it itself.
			if (this.Visibility == Visibility.Visible) {
				StartProgress();
			}

			var mgr = new Rennetor.Communication.WebSocketBridgeCommandManager(
				new Rennetor.Communication.ICommandAnswerHandler[] {
					new IxteTia.Bridge.DesktopAnswerHandler(App.DesktopApplication),
					new Rennetor.CommunicationUtil.CommonCommandAnswerHandler(
						App.DesktopApplication.FileManager, this.MainWindow.CadOperation)},
				new IxteTia.Bridge.DesktopBlocker(App.DesktopApplication),
				new IxteTia.Bridge.DesktopCommunicationErrorHandler(MainWindow, App.DesktopApplication),
				"The_program_will_be_closed");
			if (this.overriddenTimeoutSettings != null) {
				mgr.SetTimeoutSettings(this.overriddenTimeoutSettings);
			}
			MainWindow.CommandManager = mgr;

			// Everything below, including saving credentials, runs only when the new manager has
			// an empty session token.
			if (mgr.SessionToken.Length == 0) {
				// With both values null, the defaults loaded from the user manager are used.
				if (user == null && passwordHash == null) {
					user = DefaultUser;
					passwordHash = DefaultPasswordHash;
				}
				IConnectWindowApplyOperation[] applyOperations = this.ApplyOperations;
				try {
					mgr.NewClient(
						server,
						this.MainWindow.MainView.IsCadWindowView() ? Rennetor.Communication.ClientType.CAD : Rennetor.Communication.ClientType.NORMAL,
						null,
						this.staleSessionToken,
						this.disconnectSessionToken);

					mgr.Server = server;
					mgr.Username = user;
					mgr.PasswordHash = passwordHash;

					if (mgr.ClientType.Equals(Rennetor.Communication.ClientType.ORDINARY_RENNETOR_CLIENT)) {
						// This is an unintended connection due to an irreconcilable
						// version conflict (invalid session token) as opposed to an
						// actual login with a "RENNETOR client" type client.
						// Change the manager to a more suitable dummy manager.
						this.MainWindow.CommandManager = new Rennetor.Communication.NullBridgeCommandManager();
						// Only the connect and session-info steps run in this case, replacing the
						// configured ApplyOperations.
						applyOperations = new List<IConnectWindowApplyOperation>{
							new ConnectApplyOperation(),
							new SessionInfoOperation()
						}.ToArray();
					} else if (RallaVik.SystemUtil.IsApplicationClient()) {
							// An application client that gets any other client type refuses the
							// connection with this message.
							var ex = new RallaVik.CsException("Failed_to_connect_to_server");
							ex.AppendMessage("#Cannot connect RENNETOR Client to RENNETOR Multiphysics Server.");
							throw ex;
					}

					// SERVER_BUSY clears isApplying so OK can be pressed again and returns without
					// saving credentials. CLOSEDIALOG closes the window, and any other value
					// throws.
					foreach (var item in applyOperations) {
						switch (item.Apply(this, mgr, server)) {
						case ApplyResult.OK:
							break;
						case ApplyResult.SERVER_BUSY:
							this.isApplying = false;
							return;
						case ApplyResult.CLOSEDIALOG:
							Close();
							return;
						default:
							throw new Exception("Unknown apply result.");
						}
					}
				} catch (Exception) {
					// Stops both progress indicators and replaces and disposes the manager before
					// rethrowing to handleOkClick.
					IxteTia.Util.InitializationProgressHandler.INSTANCE.Stop();
					SeparateThreadProgressHandler.StopProgress();
					this.MainWindow.CommandManager = new Rennetor.Communication.NullBridgeCommandManager();
					mgr.Dispose();
					throw;
				}

				// An ORDINARY client type makes the application client open the server browser, or
				// launch the named application when cs.applicationserver is set. Any other client
				// shows an error linking to the server's HTTP base URI.
				if (mgr.ClientType.Equals(Rennetor.Communication.ClientType.ORDINARY_RENNETOR_CLIENT)) {
					if (RallaVik.SystemUtil.IsApplicationClient()) {
						var applicationserver = RallaVik.SystemUtil.GetProperty("cs.applicationserver");
						if (applicationserver == null) {
							this.InitializeRennetorServerGui(server, user, passwordHash, mgr);
						} else {
							// The task is not awaited, so Connect goes on to save credentials
							// before the launch finishes; LaunchApplicationServerAsync shows its
							// own errors.
							LaunchApplicationServerAsync(mgr, server, user, passwordHash, applicationserver).ConfigureAwait(false);
						}
					} else {
						this.MainWindow.CommandManager = new Rennetor.Communication.NullBridgeCommandManager();
						mgr.Dispose();
						var ex = new RallaVik.CsException("Failed_to_connect_to_server");
						var message = RallaVik.FlLocale.getString("The_server_at_the_host_is_a_RENNETOR_Server_RENNETOR_Multiphysics_can_only_connect_to_RENNETOR_Multiphysics_Servers_Use_RENNETOR_Client_or_a_web_browser_to_connect_to_the_RENNETOR_Server");
						ex.AppendMessage("#" + message);
						ex.MessageUrl = server.getHttpBaseUri().ToString();
						ex.MessageUrlText = "#" + ex.MessageUrl;
						throw ex;
					}
				} else if (!this.MainWindow.MainView.IsCadWindowView()) {
					var reconnectHandler = new ReconnectHandler(
						this.MainWindow, server, user, passwordHash, mgr.SessionToken);
					mgr.RegisterLostConnectionListener(reconnectHandler);
				}

				// Remember replaces any entry for the user with the hash just used and makes that
				// user the default. Leaving it unchecked clears every saved user: saved {a, b},
				// connecting as b with Remember off leaves the map empty.
				var prefsMap = UserManager.UserToPassword;
				if (Remember.IsChecked == true) {
					if (prefsMap.ContainsKey(user))
						prefsMap.Remove(user);
					prefsMap.Add(user, passwordHash);
					UserManager.DefaultUsername = user;
				} else {
					prefsMap.Clear();
				}
				UserManager.Save();

				// The host is recorded only when the box is explicitly false; an indeterminate
				// null state does not add it.
				if (AlwaysWarnForThisHost.IsChecked == false) {
					AddKnownServer(server);
				}
			}
		}

		/// <summary>
		/// Application sessions use the initialization progress window, and everything else uses
		/// the separate-thread progress.
		/// </summary>
		private static void StartProgress()
		{
			if (RallaVik.SystemUtil.IsApplicationClient() &&
				RallaVik.SystemUtil.GetProperty("cs.applicationserver") != null) {
				StartAppSessionProgress();
			} else {
				SeparateThreadProgressHandler.StartProgress();
			}
		}

		/// <summary>
		/// The text depends on whether cs.reconnectid exists, which LaunchApplicationServerAsync
		/// sets from the server reply.
		/// </summary>
		public static void StartAppSessionProgress()
		{
			if (!RallaVik.SystemUtil.IsApplicationClient()) {
				throw new NotSupportedException("Internal error. Application session progress window is only supported by RENNETOR Client.");
			}

			// Do not use the same "Loading..." text as the regular progress window when
			// opening a file.
			var isReconnecting = RallaVik.SystemUtil.GetProperty("cs.reconnectid") != null;
			var txt = RallaVik.FlLocale.getString(
				isReconnecting ? "Reconnecting_to_session" : "Starting_new_session") + "...";
			IxteTia.Util.InitializationProgressHandler.INSTANCE.Start(txt);
		}

		/// <summary>
		/// Drops the bridge manager and hands the server and credentials to a browser window.
		/// Unless cs.tlogindefaultuser is set, the dialog first closes with DialogResult true, so
		/// ExitOnCancel does not shut the application down.
		/// </summary>
		private void InitializeRennetorServerGui(CsServerLocator server, String user, String passwordHash, Rennetor.Communication.WebSocketBridgeCommandManager mgr)
	    {
			this.MainWindow.CommandManager = new Rennetor.Communication.NullBridgeCommandManager();
			mgr.Dispose();
			var browser = new RennetorServerBrowserWindow(
				server.getServerText(),
				server.getPort().ToString(),
				server.getEncryption(),
				user,
				passwordHash,
				this);
			if (RallaVik.SystemUtil.GetProperty("cs.tlogindefaultuser") == null) {
				this.DialogResult = true;
				this.Close();
			}
			browser.Show();
			browser.Activate();
		}

		/// <summary>
		/// Registers another client asking the server to start applicationid. The reply must be
		/// JSON with a "uris" list and an optional "id", which is stored as cs.reconnectid. The
		/// manager is then reinitialized against those URIs, and the apply steps run as in Connect.
		/// </summary>
		async private Task LaunchApplicationServerAsync(Rennetor.Communication.WebSocketBridgeCommandManager mgr, CsServerLocator server, String user, String passwordHash, String applicationid)
		{
			try {
				string connectionString;
				var apps = getAppDataNode(mgr, applicationid);
				// The title comes from the availableApplications tree, else the file name when the
				// id is an existing path, else "undefined". An id "x" found with title "T" gives
				// "new=x|T", and an existing file C:\apps\demo gives "new=C:\apps\demo|demo".
				connectionString = "new=" + applicationid + "|" + (apps == null ? (File.Exists(applicationid) ? Path.GetFileName(applicationid) : "undefined") : apps["title"]);
				// NewClient runs on a thread-pool thread. The await has no ConfigureAwait, so the
				// rest continues on the calling context.
				var resultString = await Task.Run(() => mgr.NewClient(mgr.Server, Rennetor.Communication.ClientType.ORDINARY_RENNETOR_CLIENT, connectionString, null, null));

				// The literal reply "failed" means the server could not start the application.
				if (resultString.Equals("failed")) {
					var ex = new RallaVik.CsException(RallaVik.FlLocale.getString("Failed_to_launch_application"));
					ex.AddParameterPair("Application", applicationid);
					throw ex;
				}
				var applicationinfo = Rennetor.Communication.Util.JSONConverter.fromJSON(resultString);
				var urilist = (List<object>)applicationinfo["uris"];
				var urlarray = new String[urilist.Count];
				for (int i = 0; i < urilist.Count; i++) {
					urlarray[i] = (String)urilist[i];
				}
				var newConnId = applicationinfo.ContainsKey("id") ? (String)applicationinfo["id"] : null;
				if (!String.IsNullOrWhiteSpace(newConnId))
					RallaVik.SystemUtil.SetProperty("cs.reconnectid", newConnId);

				this.MainWindow.CommandManager = mgr;
				mgr.ReInitDesktopServerConnection(
					urlarray,
					this.MainWindow.MainView.IsCadWindowView() ? Rennetor.Communication.ClientType.CAD : Rennetor.Communication.ClientType.NORMAL,
					this.staleSessionToken);

				foreach (var item in this.ApplyOperations) {
					switch (item.Apply(this, mgr, server)) {
					case ApplyResult.OK:
						break;
					case ApplyResult.SERVER_BUSY:
						this.isApplying = false;
						return;
					case ApplyResult.CLOSEDIALOG:
						Close();
						return;
					default:
						throw new Exception("Unknown apply result.");
					}
				}

				var reconnectHandler = new ReconnectHandler(
					this.MainWindow, server, user, passwordHash, mgr.SessionToken);
				mgr.RegisterLostConnectionListener(reconnectHandler);
			} catch (Exception ex) {
				// Using finally is not possible because state is still at initializing when applying the ApplyOperations above
				// which requires us the command manager to be set at this point because of the triggered events by the operations.
				// Setting the command manager here ok because the code will not succeed anyway in case of an exception.
	            this.MainWindow.CommandManager = new Rennetor.Communication.NullBridgeCommandManager();
	            mgr.Dispose();
				IxteTia.Util.InitializationProgressHandler.INSTANCE.Stop();
				// Only a CsException is marked to exit when its dialog closes; other exceptions
				// are shown without that flag.
				if (ex is RallaVik.CsException) {
					(ex as RallaVik.CsException).ExitOnClose = true;
				}
				App.ShowErrorDialog(ex);
            }
		}

		/// <summary>
		/// Starts the search at the root node of the availableApplications entry in SessionInfo.
		/// </summary>
		private Dictionary<String, object> getAppDataNode(Rennetor.Communication.WebSocketBridgeCommandManager mgr, String key)
		{
			return this.getAppDataNode((Dictionary<String, object>)((Dictionary<String, object>)mgr.SessionInfo)["availableApplications"], key);
		}

		/// <summary>
		/// Depth-first search that returns the node whose id equals key, or null when none does. It
		/// descends into children only for nodes whose isfolder is the string "TRUE".
		/// </summary>
		private Dictionary<String, object> getAppDataNode(Dictionary<String, object> apps, String key)
		{
			if (key.Equals((String)apps["id"]))
				return apps;
			else if ("TRUE".Equals(apps["isfolder"]) && (apps["children"] != null)) {
				foreach (var k2 in ((Dictionary<String, object>)apps["children"]).Keys) {
					Dictionary<String, object> v;
					if ((v = this.getAppDataNode((Dictionary<String, object>)((Dictionary<String, object>)apps["children"])[k2], key)) != null)
						return v;
				}
				return null;
			} else
				return null;
		}

		/// <summary>
		/// Nulling ApplyOperations makes any later Connect throw before a manager is created.
		/// </summary>
		void CancelClick(object sender, RoutedEventArgs e)
		{
			this.ApplyOperations = null;
			this.Close();
		}

		/// <summary>
		/// Runs for every close, including CLOSEDIALOG and InitializeRennetorServerGui, so the
		/// abort command also runs there while RestoreOnAbort is true.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			SeparateThreadProgressHandler.StopProgress();
            // Release connect window so that session has chance to destroy connexion thread
            App.ConnectWindow = null;
			if (this.RestoreOnAbort && this.abortConnectCommand != null) {
				this.MainWindow.CommandManager.Run(this.abortConnectCommand);
			}
			if (this.ExitOnCancel && this.DialogResult != true) {
				System.Windows.Application.Current.Shutdown();
			}
		}

		void ChangePortType(object sender, RoutedEventArgs e)
		{
			UpdatePortState();
		}

		void ChangeEncryption(object sender, RoutedEventArgs e)
		{
			UpdatePortState();
		}

		/// <summary>
		/// Index 0 is Default, where the port text follows the encryption box and cannot be edited.
		/// Manual keeps whatever was typed and enables editing; for example, Default with
		/// encryption checked shows DefaultEncryptedPort.
		/// </summary>
		private void UpdatePortState()
		{
			bool enabled;
			if (PortType.SelectedIndex == 0) {
				Port.Text = ((Encryption.IsChecked == true) ? DefaultEncryptedPort : DefaultUnencryptedPort);
				enabled = false;
			} else {
				enabled = true;
			}
			Port.IsEnabled = enabled;
		}
	}
}
