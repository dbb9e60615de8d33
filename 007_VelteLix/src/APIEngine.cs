    /*
     * Holds the one static connection through which client model objects talk to the server.
     * Connect checks the host process, builds a file manager, an answer handler and a WebSocket
     * command manager, and links them to each other; DisConnect tears them down again. RunUtil,
     * RunMethod and RunListIterator each send one command with RunAndWait and turn the answer into
     * a client object through getReturnValue. They retry when the server answers Start, and the
     * first two also wait out a Locked server before retrying. All members are static, so every
     * caller shares the same CommandManager and handlers, and each run method throws CsException
     * until Connect has set CommandManager.
     */
    using System;
    using System.Collections.Generic;
    using Rennetor.Communication;
    using Rennetor.CommunicationUtil;
    using Rennetor.Command;
    using RallaVik;
    using System.Reflection;
    using Rennetor.NData;
    using System.Diagnostics;
    using VelteLix.Util;

    using VelteLix.Engine;
    using System.Security;

    namespace VelteLix {
      namespace Engine{
        public sealed class APIEngine {
          /// <summary>
          /// Created anew by each Connect and handed the command manager afterwards; DisConnect
          /// removes its temporary files before dropping it.
          /// </summary>
          private static FileManager fileManager;
          /// <summary>
          /// Rebuilt on each Connect. The handler setters below push new values into it only while
          /// it exists; otherwise Connect copies the stored values in when it builds the handler.
          /// </summary>
          private static APICommandAnswerHandler commandAnswerHandler;
          private static VelteLix.Util.ServerBusyHandler serverBusyHandler;
          private static VelteLix.Util.ModelChangedHandler modelChangedHandler;

          /// <summary>
          /// Passed to NewClient during Connect, so it must be set before connecting to take
          /// effect.
          /// </summary>
          public static ClientType ClientType { get; set; }
          /// <summary>
          /// Null means not connected. Connect and DisConnect set it, and each run method checks it
          /// before sending anything.
          /// </summary>
          public static IBridgeCommandManager CommandManager { get; set; }
          public static VelteLix.Util.ServerBusyHandler ServerBusyHandler {
            get { return serverBusyHandler; }
            set {
              serverBusyHandler = value;
              // Forwarding to the live handler makes a change after Connect take effect at once;
              // before Connect the stored value is picked up when the handler is created.
              if (commandAnswerHandler != null) {
                commandAnswerHandler.BusyHandler = serverBusyHandler;
              }
            }
          }
          public static VelteLix.Util.ModelChangedHandler ModelChangedHandler {
            get { return modelChangedHandler; }
            set
            {
              modelChangedHandler = value;
              if (commandAnswerHandler != null) {
                commandAnswerHandler.ChangedHandler = modelChangedHandler;
              }
              // When connected, sends a ConflictNotificationCommand carrying true when a handler
              // is set and false when it is cleared to null, and blocks until it is answered.
              if (CommandManager != null) {
                CommandManager.RunAndWait(new ConflictNotificationCommand(modelChangedHandler != null));
              }
            }
          }

          /// <summary>
          /// True only for a WebSocketBridgeCommandManager that is connected and reports a graphics
          /// server; no manager, or any other manager type, gives false.
          /// </summary>
          public static bool IsGraphicsServer() {
            WebSocketBridgeCommandManager bcm = CommandManager as WebSocketBridgeCommandManager;
            if (bcm != null && bcm.IsConnected && bcm.IsGraphicsServer) {
              return true;
            }
            return false;
          }

          internal static bool Connect(global::Util.CsServerLocator server) {
            // Runs first, so a call from a disallowed host throws before any state changes.
            CheckExcel();

            // An existing manager blocks a new connection unless it is a
            // WebSocketBridgeCommandManager that is no longer connected, in which case it is
            // replaced.
            if (CommandManager != null) {
              if (!(CommandManager is WebSocketBridgeCommandManager) || ((WebSocketBridgeCommandManager)CommandManager).IsConnected) {
                throw new CsException("Already_connected_to_a_server");
              }
            }
            fileManager = new FileManager(null);
            // The fresh answer handler starts with whatever busy and model-changed handlers were
            // set before connecting.
            commandAnswerHandler = new APICommandAnswerHandler();
            commandAnswerHandler.BusyHandler = serverBusyHandler;
            commandAnswerHandler.ChangedHandler = modelChangedHandler;
            // Answers are offered to two handlers: the API handler and a common handler that
            // shares the file manager.
            CommandManager = new WebSocketBridgeCommandManager(new ICommandAnswerHandler[]{commandAnswerHandler, new
            CommonCommandAnswerHandler(fileManager, null)}, new APIClientBlocker(), new APICommunicationErrorHandler());
            // The manager can only be built after its handlers exist, so it is handed back to them
            // afterwards.
            commandAnswerHandler.CommandManager = CommandManager;
            fileManager.CommandManager = CommandManager;

            ((WebSocketBridgeCommandManager)CommandManager).NewClient(server, ClientType, null, null, null);
            // Reports whether a model-changed handler was already registered at connect time.
            return modelChangedHandler != null;
          }

          /// <summary>
          /// Does nothing when not connected. Otherwise it closes the connection, drops the manager
          /// and the answer handler, and then removes temporary files. The busy and model-changed
          /// handler fields keep their values for the next Connect.
          /// </summary>
          internal static void DisConnect() {
            if (CommandManager != null) {
              CommandManager.CloseConnection();
              CommandManager = null;
              commandAnswerHandler = null;
            }
            if (fileManager != null) {
              fileManager.RemoveTemporaryFiles();
              fileManager = null;
            }
          }

          /// <summary>
          /// Sends an ApiUtilCommand and waits. If the return value is null, a Start answer resends
          /// the same call, and a Locked answer first waits on the lock info and then resends. Both
          /// retries are recursive calls with the same arguments.
          /// </summary>
          internal static object RunUtil(string method, params object[] args) {
            if (CommandManager == null) {
              throw new CsException("Not_connected_to_a_server");
            }
            CommandAnswer answer = CommandManager.RunAndWait(new ApiUtilCommand(method, args));
            if (answer.APIReturnValue == null) {
              switch (answer.ServerAnswer()) {
                case ServerAnswerType.Start:
                  return RunUtil(method, args);
                case ServerAnswerType.Locked:
                  commandAnswerHandler.WaitForServer(answer.ServerLockedInfo);
                  return RunUtil(method, args);
              }
            }
            return getReturnValue(answer.APIReturnValue);
          }

          /// <summary>
          /// Uses the same retry pattern as RunUtil. The target must be a PrimitiveModelEntityImpl;
          /// any other object, or null, raises ArgumentException.
          /// </summary>
          public static object RunMethod(object o, string method, params object[] args) {
            if (CommandManager == null) {
              throw new CsException("Not_connected_to_a_server");
            }
            PrimitiveModelEntityImpl entity = o as PrimitiveModelEntityImpl;
            if (entity == null) {
              throw new ArgumentException("Can only run methods on PrimitiveModelEntity.");
            }
            CommandAnswer answer = CommandManager.RunAndWait(new ApiMethodCommand(entity, method, args));
            if (answer.APIReturnValue == null) {
              switch (answer.ServerAnswer()) {
                case ServerAnswerType.Start:
                  return RunMethod(o, method, args);
                case ServerAnswerType.Locked:
                  commandAnswerHandler.WaitForServer(answer.ServerLockedInfo);
                  return RunMethod(o, method, args);
              }
            }
            return getReturnValue(answer.APIReturnValue);
          }

          /// <summary>
          /// Requests one list item using the enumerator's list and its original size. Only a Start
          /// answer triggers a retry; a Locked answer is not waited for here.
          /// </summary>
          internal static object RunListIterator<T>(ModelEntityListImpl<T>.ModelEntityListEnumerator enumerator, int item)
          {
            if (CommandManager == null) {
              throw new CsException("Not_connected_to_a_server");
            }
            CommandAnswer answer = CommandManager.RunAndWait(new ListIteratorCommand<T>(enumerator.List, enumerator.OrigSize, item));
            if (answer.APIReturnValue == null && answer.ServerAnswer() == ServerAnswerType.Start) {
              return RunListIterator<T>(enumerator, item);
            }
            return getReturnValue(answer.APIReturnValue);
          }

          /// <summary>
          /// A non-null ClassName means a model object, which is built by reflection in the
          /// matching client namespace; otherwise the raw value is deserialized.
          /// </summary>
          static object getReturnValue(NAPIReturnValue value) {
            if (value.ClassName != null) {
              // For "a.b.physics.Foo" the last dot is at index 11, so className is "Foo",
              // packageName is "a.b.physics." and the type looked up is "VelteLix.PhysicsPkg.Foo".
              // A name without a dot gives index -1, so the whole name becomes className and
              // packageName is empty. "physics.Foo" also maps to the root, because ".physics."
              // needs a leading dot.
              int indexName = value.ClassName.LastIndexOf('.');
              // Strip out the name part, return just the class name.
              String className = value.ClassName.Substring(indexName + 1);

              // Strip out the package part with its last dot, (com.rennetor.model.physics.) and extract just the namespace (physics).
              String packageName = value.ClassName.Substring(0, indexName + 1);
              String dotPackageName = ".";
              // Server package names map to the matching client namespace. Any other package maps
              // to the root VelteLix namespace.
              if (packageName.Contains(".physics.")) {
                dotPackageName = ".PhysicsPkg.";
              }
              else if (packageName.Contains(".application.")) {
                dotPackageName = ".ApplicationPkg.";
              }
              else if (packageName.Contains(".shapefunctions.")) {
                dotPackageName = ".ShapefunctionsPkg.";
              }

              // Now find the constructor and create the object
              Type type = Type.GetType("VelteLix" + dotPackageName + className);

              // The target class must declare a non-public instance constructor taking model ID,
              // object ID and object location, as the internal constructors of the Impl classes
              // do.
              ConstructorInfo constructor = type.GetConstructor(BindingFlags.NonPublic | 
                BindingFlags.Instance, 
              null, new Type[] {typeof(int), typeof(int), typeof(int[])}, null);
              return constructor.Invoke(new object[] {value.ModelID, value.ObjectID, value.ObjectLocation});
            }
            // Plain data values are decoded by PrimitiveDataTypeSerializer instead.
            return PrimitiveDataTypeSerializer.Deserialize(value.Value);
          }

          /// <summary>
          /// Throws when not connected; the answer is not inspected.
          /// </summary>
          internal static void SavePreferences() {
            if (CommandManager == null) {
              throw new CsException("Not_connected_to_a_server");
            }
            CommandManager.RunAndWait(new SavePreferencesCommand());
          }

          /// <summary>
          /// Sends a single ClearConflictsCommand built only from the first conflict's ModelID; an
          /// empty list sends nothing.
          /// </summary>
          internal static void ClearConflicts(List<NConflict> conflicts) {
            if (conflicts.Count > 0) {
              CommandManager.RunAndWait(new ClearConflictsCommand(conflicts[0].ModelID));
            }
          }

          /// <summary>
          /// Throws unless the host process is Excel or one of two development hosts, which are
          /// recognised by loaded assembly names together with the process name.
          /// </summary>
          static void CheckExcel() {
            AppDomain curAppDomain = AppDomain.CurrentDomain;
            Assembly[] loadedAssembly = curAppDomain.GetAssemblies();
            bool isThinclient = false;
            bool isSim = false;

            foreach (Assembly asmObj in loadedAssembly)
            {
                // An exception raised while checking one assembly is swallowed, so the scan
                // continues with the next.
                try
                {
                    if (asmObj.FullName.Contains("ThinClient"))
                    {
                        isThinclient = true;
                    }
                    if (asmObj.FullName.Contains("TestCore"))
                    {
                        isSim = true;
                    }
                }
                catch (Exception)
                {
                }
            }
            // Thin client running locally always is called "ThinClient.vshost"
            if (isThinclient && Process.GetCurrentProcess().ProcessName == "ThinClient.vshost") {
                return;
            }
            // Tests and simulations run inside a process whose name contains "rennetor"
            if (isSim && Process.GetCurrentProcess().ProcessName.ToLower().Contains("rennetor"))
            {
                return;
            }

            // The name is lower-cased before comparing, so "EXCEL" passes, while any other host
            // throws.
            if (Process.GetCurrentProcess().ProcessName.ToLowerInvariant() != "excel") {
              throw new CsException("The_VELTELIX_can_only_run_in_an_Excel_add-in");
            }
          }
        }
      }
    }
