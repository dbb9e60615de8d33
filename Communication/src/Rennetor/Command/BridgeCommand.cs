using System;
using System.Collections.Generic;

namespace Rennetor.Command
{
    /// <summary>
    /// A command the client sends to the server: its type, named parameters and named attachments
    /// whose bytes the command hands out block by block when it is sent.
    /// </summary>
    public class BridgeCommand
    {
        public enum CommandType
        {
            NEW_CLIENT,
            CONNECT,
            AUTHENTICATE,
            SERVICE,
            INITIALIZE_SYSTEM_PROPERTIES,
            INITIALIZE_PREFERENCES,
            INITIALIZE,
            POST_INITIALIZE,
            CONFLICT_NOTIFICATION,
            API_CONNECT_FINALIZED,
            SAVE_PREFERENCES,
            CLEAR_CONFLICTS,
            RESPONSE,
            SERVER_LOCKED,
            API_UTIL_CALL,
            API_METHOD_CALL,
            LOOP,
            CAD_OP_REPLY,
            AbortedConnect,
            AddRecordingCommand,
            AppendLog,
            BLOCKING_RENDERER_MESSAGE,
            CONFLICT_REFRESH,
            COPY_PASTE_CLIPBOARD,
            CadAddin,
            CadAddinResponse,
            CodeCompilationCommand,
            CodeTooltipCommand,
            ConnectFinalized,
            DESKTOP,
            DIALOGRESPONSE,
            DISCONNECT_GRAPHICS_REQUEST,
            DISPLAYTABLEWIDGETCHANGE,
            DOCUMENTATION_SERVER_READY,
            DOWNLOADMODELS,
            DRAG_DROP,
            FORM_EDITOR_DBLCLICK,
            FORM_EDITOR_DROP_ON_GRID,
            FORM_EDITOR_GRID_SELECT,
            FORM_EDITOR_GRID_TO_CANVAS,
            FORM_EDITOR_SKETCH_RECORD,
            FORM_EDITOR_WIDGET_CHANGE,
            FormEditorCenter,
            GETACTIONSTATE,
            GETPREFERENCE,
            GETXDATA,
            GET_CONTEXTMENU,
            GET_CONTEXT_HELP,
            GET_SECTION,
            GET_TEXT_FIELD,
            GET_WIDGET,
            GET_WINDOW_SIZE,
            GOTOPANE,
            GetClipboardImageResponse,
            GoToMethodCommand,
            HIDE_DIALOG_VIEW,
            INIT,
            INITIALIZEGRAPHICS,
            INITX,
            ImportModelCommand,
            KEY,
            LEAVEFULLWINDOWMODE,
            METHODEDITOR,
            MODEL_DATA,
            MethodEditorOpenCommand,
            MethodEditorUndoCommand,
            MethodParamInfoCommand,
            ModelReplacedCommand,
            NEW_SECONDARY_DESKTOP,
            NOT_BLOCKING_RENDERER_MESSAGE,
            OPENLOGFILE,
            OPEN_CLOSE_VIEW,
            OPEN_MODEL,
            PARSE,
            PERSPECTIVE,
            PROGRESS,
            PrefsErrorCheckCommand,
            REFRESH_HELP,
            REPORT_CONTEXT,
            RUN_ACTION,
            RUN_TEST_METHOD,
            ResumeLicenseConnReestCommand,
            SAVE_ON_LOST_CONNECTION,
            SCREEN_SIZE,
            SETPREFERENCE,
            SET_EXPANDED,
            SUSPEND,
            TEST_RUN_APPLICATION,
            UPDATE_DESKTOP_MENU,
            VIEW_SHOWN,
            WIDGETCHANGE,
            WIDGETMOUSE,
            WIDGET_DATA,
            WIDGET_FOCUS,
            WIDGET_KEY,
            WIDGET_TABLE_CHANGE,
            WIDGET_TREE_CHANGE,
            XDOCGEN,
            XPLAYER,
            XREFRESHSECTIONMENU,
            XREFRESHTOOLBARMENU,
            XREFRESHWIDGETMENU,
            X_SELECT,
            X_SHOW_HIDE,
            X_TC_DATA,
            EXIT,
            DISPOSE,
            CLOSE_ALL_TEMPORARY_VIEWS
        }

        /// <summary>
        /// The logical channel a command goes on; the server runs the commands of a channel in
        /// their order, apart from the other channels.
        /// </summary>
        public enum Channel
        {
            CONTROL,
            EVENT,
            BLOCKING,
            NONBLOCKING_REVERSED,
            RENDERER_COMMAND_PRIORITY,
            CLIENT_IMPORTANT,
            Utility,
            Server
        }

        public CommandType CommandName { get; private set; }

        public Dictionary<string, object> Parameters { get; private set; }

        public List<string> Attachments { get; private set; }

        /// <summary>
        /// Renderer messages with the same id may be merged by the server.
        /// </summary>
        public int MessageMergeId { get; set; }

        /// <summary>
        /// The desktops that a command opening a new desktop blocked, so that only those are freed.
        /// </summary>
        public List<string> BlockedDesktops { get; set; }

        public virtual bool WillOpenNewDesktop
        {
            get { return false; }
        }

        public BridgeCommand(CommandType type)
        {
            CommandName = type;
            Parameters = new Dictionary<string, object>();
            Attachments = new List<string>();
        }

        /// <summary>
        /// A parameter added again under the same name replaces the earlier value. Returns the
        /// command, so that parameters can be added in a chain.
        /// </summary>
        public BridgeCommand AddParameter(string name, object value)
        {
            Parameters[name] = value;
            return this;
        }

        public void AddAttachment(string tag)
        {
            Attachments.Add(tag);
        }

        /// <summary>
        /// Returns the next block of at most blockSize bytes of the attachment; an empty block
        /// ends it.
        /// </summary>
        public virtual byte[] GetAttachmentBlock(string tag, int blockSize)
        {
            return new byte[0];
        }

        public virtual bool IsAPICommand()
        {
            return false;
        }

        public virtual Channel GetLogicalCommunicationChannel()
        {
            return Channel.EVENT;
        }

        /// <summary>
        /// Whether the command is dropped once the client has sent its DisposeCommand.
        /// </summary>
        public virtual bool IgnoreAfterDispose()
        {
            return false;
        }

        /// <summary>
        /// Whether the client's input is blocked while the command waits for its answer.
        /// </summary>
        public virtual bool BlockClient()
        {
            return true;
        }

        /// <summary>
        /// The manager sends the command only when this holds; subclasses add their own checks.
        /// </summary>
        public virtual bool CommandIsSendable(bool disposeCommandSent, DateTime lastErrorTime)
        {
            return !(disposeCommandSent && IgnoreAfterDispose());
        }

        public string ToCommandString()
        {
            return CommandName + " " + Newtonsoft.Json.JsonConvert.SerializeObject(Parameters);
        }
    }
}
