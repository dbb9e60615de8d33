using System;
using System.Collections.Generic;
using VelteLix.Engine;
using RallaVik;
using System.Collections;
using Rennetor.Command;
using Rennetor.Communication;
using Util;
using System.Linq;

namespace VelteLix.Util
{
    /// <summary>
    /// Static entry points for the client, mostly forwarding to utility calls on the server by
    /// method name.
    /// </summary>
    public sealed class ModelUtil
    {
        /// <summary>
        /// Creates a new model on the server.
        ///
        /// Returns: Model
        ///          The newly created model.
        /// Parameters:
        ///          tag - A unique identification tag for the new model.
        /// </summary>        
        public static Model create(string tag)
        {
            // Arguments to RunUtil come in pairs of a type code and a value; 0 is used for strings
            // in this file.
            return (Model)APIEngine.RunUtil("create", (int)APIConstants.PLString, tag);
        }

        /// <summary>
        /// Creates a model on the server with a derived name so it is unique.
        ///
        /// It is highly recommended that a unique name is given to the model using this function
        /// if there is a risk that a model may be overwritten.
        ///
        /// The model tag is the given prefix followed by the lowest positive number that gives
        /// a tag not yet used on the server.
        ///
        /// Returns: Model
        ///          The newly created model.
        /// Parameters:
        ///          prefix - A unique identification tag for the new model.
        /// </summary>
        public static Model createUnique(string prefix)
        {
            // Two clients choosing a tag at the same time can get the same result, since the tag
            // list is read before creating.
            return create(uniquetag(prefix));
        }

        /// <summary>
        /// Removes a model from the server.
        ///
        /// Parameters:
        ///          tag - The identification tag of a model.
        /// </summary>
        public static void remove(string tag)
        {
            APIEngine.RunUtil("remove", (int)APIConstants.PLString, tag);
        }

        /// <summary>
        /// Removes all models from the server.
        /// </summary>
        public static void clear()
        {
            APIEngine.RunUtil("clear");
        }

        /// <summary>
        /// Returns a string array with all the tags of the models currently on
        /// the server.
        ///
        /// Returns: String[]
        /// </summary>
        public static String[] tags()
        {
            return (String[])APIEngine.RunUtil("tags");
        }
        
        /// <summary>
        /// Returns the prefix followed by the lowest number from 1 not yet used as a tag; with tags
        /// "m1" and "m2", prefix "m" gives "m3".
        /// </summary>
        public static String uniquetag(String prefix)
        {
            // Search for tag that does not exist and return that
            ICollection<string> tagset = new System.Collections.Generic.HashSet<String>();
            // The tags are read once into a set so each candidate is checked without another
            // server call.
            foreach (String t in tags())
            {
                tagset.Add(t);
            }

            // The loop has no upper bound; it ends because the set of tags is finite.
            for (int i = 1; ; i++)
            {
                String tag = prefix + i;
                if (!tagset.Contains(tag))
                {
                    return tag;
                }
            }
        }
        
        public static string getEntityPath(PrimitiveModelEntity entity, string divider)
        {
            // The entity is passed with type code 1000, the model entity code of the serializer.
            return (String)APIEngine.RunUtil("getEntityPath", PrimitiveDataTypeSerializer.PRIMITIVE_MODEL_ENTITY, entity, (int)APIConstants.PLString, divider);
        }

        /// <summary>
        /// Returns the model with the given identification tag.
        /// </summary>
        public static Model model(string tag)
        {
            return (Model)APIEngine.RunUtil("model", (int)APIConstants.PLString, tag);
        }

        /// <summary>
        /// Loads a model from a file on the server and keeps a connection to the
        /// model in the client.
        ///
        /// Returns: Model
        ///          The loaded model.
        /// Parameters:
        ///          tag - The identification tag of the loaded model.
        ///          filename - The file name of the model.
        /// </summary>
        public static Model load(string tag, String filename)
        {
            return (Model)APIEngine.RunUtil("load", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, filename);
        }

        /// <summary>
        /// Loads a password-protected model. The model remains linked after loading. The function fails if
        /// no model has the tag, or if the model is not RENNETOR Multiphysics protected with the given password.
        /// </summary>
        public static Model loadProtected(string tag, string filename, string password)
        {
            return (Model)APIEngine.RunUtil("loadProtected", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, filename, (int)APIConstants.PLString, password);
        }

        /// <summary>
        /// Loads a copy of a model from a file on the server. The model will not be linked to any file
        /// but will be identical to the model.
        ///
        /// Returns: Model
        ///          The loaded model.
        /// Parameters:
        ///          tag - An identification tag for the loaded model.
        ///          filename - The file name of the model to load.
        /// </summary>
        public static Model loadCopy(string tag, String filename)
        {
            return (Model)APIEngine.RunUtil("loadCopy", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, filename);
        }

        /// <summary>
        /// Loads a recovery of a model from a folder on the server. The model will not be linked to any file
        /// but will not contain any solutions.
        /// 
        /// Returns: Model
        ///          The loaded model.
        /// Parameters:
        ///          tag - An identification tag for the loaded model.
        ///          folderName - The file name of the model to load.
        /// </summary>
        public static Model loadRecovery(string tag, String foldername)
        {
            return (Model)APIEngine.RunUtil("loadRecovery", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, foldername);
        }

        /// <summary>
        /// Connects to a running server using the host name and unencrypted port from the connection
        /// preferences. If no host name is set, localhost is used; if no valid port is set, port 2036 is used.
        /// The username and hashed password are those of the first user stored on disk.
        /// </summary>
        public static void connect()
        {
            ConnectionPreferences preferences = ConnectionPreferences.GetConnectionPreferences();
            int port;
            // A missing or non-numeric port in the preferences falls back to 2036.
            if (!Int32.TryParse(preferences.UnEncryptedPort, out port))
            {
                port = Int32.Parse("2036");
            }
            string host = "localhost";
            // Only a null host name falls back to localhost; an empty string is passed on as it
            // is.
            if (preferences.HostName != null)
            {
                host = preferences.HostName;
            }
            connect(host, port);
        }

        /// <summary>
        /// Connects to a running server on the given host and port using an unencrypted connection.
        /// The username and hashed password are those of the first user stored on disk.
        ///
        /// Parameters:
        ///          host - The server name.
        ///          port - The server port.
        /// </summary>
        public static void connect(string host, int port)
        {
            connect(host, port, false);
        }

        /// <summary>
        /// Connects to a running server on the given host and port. The username and hashed
        /// password are those of the first user stored on disk.
        ///
        /// Parameters:
        ///          host - The server name.
        ///          port - The server port.
        ///          encryption - True if the connection is encrypted
        /// </summary>
        public static void connect(string host, int port, bool encryption)
        {
            FileUserManager reader = new FileUserManager();
            // Without any stored user there are no credentials to use, so the call fails before
            // connecting.
            if (reader.UserToPassword.Count == 0)
            {
                throw new CsException("No_user_name_and_password_could_be_obtained");
            }
            // Takes whichever entry the enumerator gives first, so the chosen user depends on the
            // collection order.
            IEnumerator enumerator = reader.UserToPassword.GetEnumerator();
            enumerator.MoveNext();
            String user, passWord;
            user = ((KeyValuePair<String, String>)enumerator.Current).Key;
            passWord = ((KeyValuePair<String, String>)enumerator.Current).Value;

            // The stored password is passed as already hashed, so it is not hashed again.
            connect(CsServerLocator.of(host, port, encryption), user, passWord, true);
        }

        /// <summary>
        /// Connects to a running server on the given host and port using an unencrypted connection
        /// and the given username and password.
        ///
        /// Parameters:
        ///          host - The server name.
        ///          port - The server port.
        ///          user - The username.
        ///          passWord - The password.
        /// </summary>
        public static void connect(string host, int port, string user, string passWord)
        {
            connect(host, port, false, user, passWord);
        }

        /// <summary>
        /// Connects to a running server on the given host and port using the given username and password.
        ///
        /// Parameters:
        ///          host - The server name.
        ///          port - The server port.
        ///          encryption - True if the connection is encrypted
        ///          user - The username.
        ///          passWord - The password.
        /// </summary>
        public static void connect(string host, int port, bool encryption, string user, string passWord)
        {
            // Passwords given here are treated as plain text and hashed before sending.
            connect(CsServerLocator.of(host, port, encryption), user, passWord, false);
        }

        /// <summary>
        /// Connects to a running server on the given host and port using an unencrypted connection
        /// and the given username and password.
        ///
        /// Parameters:
        ///          host - The server name.
        ///          port - The server port.
        ///          user - The username.
        ///          passWord - The password.
        ///          isPwdHashed - True if the password is already hashed.
        /// </summary>
        public static void connect(string host, int port, string user, string passWord, bool isPwdHashed)
        {
            connect(host, port, false, user, passWord, isPwdHashed);
        }

        /// <summary>
        /// Connects to a running server on the given host and port using the given username and password.
        ///
        /// Parameters:
        ///          host - The server name.
        ///          port - The server port.
        ///          encryption - True if the connection is encrypted
        ///          user - The username.
        ///          passWord - The password.
        ///          isPwdHashed - True if the password is already hashed.
        /// </summary>
        public static void connect(string host, int port, bool encryption, string user, string passWord, bool isPwdHashed)
        {
            connect(CsServerLocator.of(host, port, encryption), user, passWord, isPwdHashed);
        }

        /// <summary>
        /// Connects, sets the credentials, then runs the fixed sequence of setup commands; every
        /// step must succeed or the manager is discarded.
        /// </summary>
        private static void connect(CsServerLocator server, string user, string passWord, bool isPwdHashed)
        {
            bool onDemandConnection = APIEngine.Connect(server);

            // The manager is used as a web socket manager with no null check, so any other type
            // fails here.
            WebSocketBridgeCommandManager commandMang = APIEngine.CommandManager as WebSocketBridgeCommandManager;
            commandMang.Server = server;
            commandMang.Username = user;
            // Stores either the given hash or the password after it is passed through
            // SecurityUtil.Encrypt.
            commandMang.PasswordHash = isPwdHashed ? passWord : new string(SecurityUtil.Encrypt(passWord.ToCharArray()));
            
            try
            {
                // A desktop client first talks to its first server to start an application server,
                // then reconnects to the addresses it returns.
                if (ClientType.DESKTOP.Equals(commandMang.ClientType))
                {
                    commandMang.RunAndWait(new ConnectCommand());
                    commandMang.RunAndWait(AutenticateCommandBase.create(commandMang, null, null));
                    
                    if (commandMang != null)
                    {
                        commandMang.handleServiceAnswer(
                            commandMang.RunAndWait(new ServiceCommand(null, new int[] { 80 })));
                    }

                    String jsonAns = commandMang.NewClient(commandMang.Server, ClientType.DESKTOP, "new=VELTELIX|VELTELIX Client");
                    // The literal answer "failed" means no application server was started.
                    if ("failed".Equals(jsonAns))
                    {
                        throw new Exception("Failed to start Application Server");    
                    }

                    // The answer is expected to be a JSON object with a "uris" list of strings;
                    // any other shape throws a cast or key error.
                    var rennetor3SParsedAns = (System.Collections.Generic.Dictionary<String, Object>)Rennetor.Communication.Util.JSONConverter.fromJSON(jsonAns);
                    var urisObject = (System.Collections.Generic.List<Object>)rennetor3SParsedAns["uris"];
                    var uriArray = new string[urisObject.Count];
                    for (var i = 0; i < urisObject.Count; i++)
                    {
                        uriArray[i] = (string)urisObject[i];
                    }

                    // The connection moves to the new addresses, so connect and authenticate run
                    // again below.
                    commandMang.ReInitDesktopServerConnection(uriArray, APIEngine.ClientType, null);
                }

                // Connect, authenticate, system properties, preferences, initialize and post
                // initialize run in this order for every client type.
                commandMang.RunAndWait(new ConnectCommand());
                commandMang.RunAndWait(AutenticateCommandBase.create(commandMang, null, null));
                commandMang.RunAndWait(new InitializeSystemPropertiesCommand());
                commandMang.RunAndWait(new InitializePreferencesCommand());

                List<String> userHistory = new List<string>();
                List<string> nameAndPassword = new List<string>();
                // Both lists are filled from the stored preferences and then passed to the
                // initialize command.
                ConnectionPreferences.setConnectionPreferences(userHistory, nameAndPassword, server);
                BasicInitializeCommand initCommand = new BasicInitializeCommand(Rennetor.Command.BridgeCommand.CommandType.INITIALIZE, false,
                    userHistory.ToArray(), nameAndPassword.ToArray());
                commandMang.RunAndWait(initCommand);

                BasicPostInitializeCommand basicPostInit = new BasicPostInitializeCommand(Rennetor.Command.BridgeCommand.CommandType.POST_INITIALIZE);
                commandMang.RunAndWait(basicPostInit);

                // Conflict notifications are only enabled when Connect reported an on demand
                // connection.
                if (onDemandConnection)
                {
                    commandMang.RunAndWait(new ConflictNotificationCommand(true));
                }
                commandMang.RunAndWait(new APIConnectFinalizedCommand());
            }
            catch (Exception )
            {
                APIEngine.CommandManager = null;
                commandMang.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Disconnects from the server of choice.
        /// </summary>
        public static void disconnect()
        {
            APIEngine.DisConnect();
        }

        /// <summary>
        /// Closes all open postprocessing windows.
        /// </summary>
        public static void closeWindows()
        {
            APIEngine.RunUtil("closeWindows");
        }

        /// <summary>
        /// Closes the specified postprocessing window.
        ///
        /// Parameters:
        ///          tag - The identification tag of a model.
        /// </summary>
        public static void closeWindow(string tag)
        {
            APIEngine.RunUtil("closeWindow", (int)APIConstants.PLString, tag);
        }

        /// <summary>
        /// Turns the display of a progress indicator bar in the client during
        /// the execution of API commands.
        ///
        /// Returns: bool
        ///          Boolean with the value True for successful activation of the
        ///          progress indicator bar.
        /// Parameters:
        ///          progress - Boolean that controls the display of the progress indicator bar.
        /// </summary>
        public static bool showProgress(bool progress)
        {
            // Type code 3 is used for the boolean argument.
            bool supported = (bool)APIEngine.RunUtil("showProgress", (int)APIConstants.PLBoolean, progress);
            // When the server reports no support, a message is printed and false returned instead
            // of throwing.
            if (!supported)
            {
                System.Console.WriteLine(RallaVik.FlLocale.getString("Progress_bar_display_is_not_supported_on_Mac_OS_X"));
            }
            return supported;
        }

        /// <summary>
        /// Saves the progress window as an image.
        ///
        /// Parameters:
        ///          fileName - The filename of where to save the progress window.
        /// </summary>
        public static void showProgress(string fileName)
        {
            APIEngine.RunUtil("showProgress", (int)APIConstants.PLString, fileName);
        }

        /// <summary>
        ///  Sets the user preference to use OpenCASCADE geometry kernel in new and open geometry nodes.
        ///
        /// Parameters:
        ///          openKernel - The string 'on' or 'off'.
        /// </summary>
        public static void setOpenGeometryKernel(string openKernel)
        {
            APIEngine.RunUtil("setOpenGeometryKernel", (int)APIConstants.PLString, openKernel);
        }

        /// <summary>
        /// Returns values of user preference for OpenCASCADE geometry kernel in new and open geometry nodes.
        /// </summary>
        public static string getOpenGeometryKernel()
        {
            return (string)APIEngine.RunUtil("getOpenGeometryKernel");
        }

        /// <summary>
        /// Sets the default user preference to use for the OpenCASCADE geometry kernel in new and open geometry nodes.
        ///
        /// Parameters:
        ///          defaultKernel - A string containing the default kernel.
        /// </summary>
        public static void setDefaultGeometryKernel(string defaultKernel)
        {
            APIEngine.RunUtil("setDefaultGeometryKernel", (int)APIConstants.PLString, defaultKernel);
        }

        /// <summary>
        /// Returns a string containing the default geometry kernel.
        /// </summary>
        public static string getDefaultGeometryKernel()
        {
            return (string)APIEngine.RunUtil("getDefaultGeometryKernel");
        }

        public static void setServerBusyHandler(ServerBusyHandler serverBusyHandler)
        {
            APIEngine.ServerBusyHandler = serverBusyHandler;
        }

        public static void setModelChangedHandler(ModelChangedHandler modelChangedHandler)
        {
            APIEngine.ModelChangedHandler = modelChangedHandler;
        }

        public static void initStandalone(bool guiSupport)
        {
            // Both overloads always throw, as stand-alone mode is not available in this client.
            throw new NotSupportedException("Stand-alone C# client is not supported.");
        }

        public static void initStandalone(bool guiSupport, string graphicsToolkit)
        {
            throw new NotSupportedException("Stand-alone C# client is not supported.");
        }

        /// <summary>
        /// Does nothing; preferences are not loaded by this call.
        /// </summary>
        public static void loadPreferences()
        {
        }

        /// <summary>
        /// Saves the preferences persisted on disk.
        /// Currently connection preferences are always saved on disk when calling modelUtil::connect
        /// but general preferences are not save to disk until this function is called.
        /// </summary>
        public static void savePreferences()
        {
            APIEngine.SavePreferences();
        }

        /// <summary>
        /// Returns the preferences value for the given string.
        /// </summary>
        public static string getPreference(string prefName)
        {
            return (string)APIEngine.RunUtil("getPreference", (int)APIConstants.PLString, prefName);
        }

        /// <summary>
        /// Set the preferences value for the given key.
        /// </summary>
        public static void setPreference(string prefName, string value)
        {
            APIEngine.RunUtil("setPreference", (int)APIConstants.PLString, prefName, (int)APIConstants.PLString, value);
        }

        /// <summary>
        /// Returns a listing of the preferences.
        /// </summary>
        public static string listPreferences()
        {
            return (string)APIEngine.RunUtil("listPreferences");
        }

        /// <summary>
        /// Displays the given message on the server.
        /// </summary>
        public static void serverDisplay(string message)
        {
            APIEngine.RunUtil("serverDisplay", (int)APIConstants.PLString, message);
        }

        /// <summary>
        /// Writes the given message to the server log.
        /// </summary>
        public static void serverLog(string message)
        {
            APIEngine.RunUtil("serverLog", (int)APIConstants.PLString, message);
        }

        public static bool hasProduct(params string[] product)
        {
            // Type code 1 sends all product names as one string array.
            return (bool)APIEngine.RunUtil("hasProduct", 1, product);
        }

        public static bool hasProductForFile(String file)
        {
            return (bool)APIEngine.RunUtil("hasProductForFile", 0, file);
        }

        public static bool hasProductForFileOnServer(String file)
        {
            return (bool)APIEngine.RunUtil("hasProductForFileOnServer", 0, file);
        }

        public static bool checkoutLicense(params string[] product)
        {
            return (bool)APIEngine.RunUtil("checkoutLicense", 1, product);
        }

        public static bool checkoutLicenseForFile(String file)
        {
            return (bool)APIEngine.RunUtil("checkoutLicenseForFile", 0, file);
        }

        public static bool checkoutLicenseForFileOnServer(String file)
        {
            return (bool)APIEngine.RunUtil("checkoutLicenseForFileOnServer", 0, file);
        }
    }
}
