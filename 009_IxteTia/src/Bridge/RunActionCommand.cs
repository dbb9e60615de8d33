/*
 * Builds RUN_ACTION to run an action by tag, adding view, context, widget, menu context and
 * arguments only when non-null, and the IsX and ModelBuilder flags only when true.
 */
namespace IxteTia.Bridge
{
    public class RunActionCommand : MainWindowCommand
    {
        /// <summary>
        /// Public, so it can be changed after construction; it chooses between the BLOCKING and
        /// renderer-priority channels.
        /// </summary>
        public bool isBlocking;

        public RunActionCommand(MainWindow mainWindow, string actionTag, string viewTag, string context, string widgetTag, string menuContext, bool isBlocking, string[] arguments, bool modelBuilder, bool isX)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.RUN_ACTION)
        {
            this.isBlocking = isBlocking;
            AddParameter("Tag", actionTag);
            if (viewTag != null) AddParameter("ViewTag", viewTag);
            if (context != null) AddParameter("Context", context);
            if (widgetTag != null) AddParameter("WidgetTag", widgetTag);
            if (menuContext != null) AddParameter("MenuContext", menuContext);
            // False flags are omitted rather than sent as false.
            if (isX) AddParameter("IsX", true);
            if (arguments != null) AddParameter("Arguments", arguments);
            if (modelBuilder) AddParameter("ModelBuilder", modelBuilder);
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            if (!isBlocking)
                return Rennetor.Command.BridgeCommand.Channel.RENDERER_COMMAND_PRIORITY;
            else
                return Rennetor.Command.BridgeCommand.Channel.BLOCKING;
        }
    }
}
