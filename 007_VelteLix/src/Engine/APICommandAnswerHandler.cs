/*
 * Reacts to server answers on behalf of the API client, with most renderer, event and queue
 * callbacks left empty. Server commands either queue a response command or pass refreshed model
 * tags to the change handler, and conflicts go to APIEngine.ClearConflicts. The three handler
 * properties are write-only and set from outside. WaitForServer can only run once BusyHandler and
 * CommandManager are both assigned.
 */
using System;
using System.Threading;
using Rennetor.Command;
using Rennetor.Communication;
using VelteLix.Util;
using Util;
using Rennetor.NData;
using RallaVik;

namespace VelteLix.Engine
{
    class APICommandAnswerHandler : ICommandAnswerHandler
    {
        public IBridgeCommandManager CommandManager { private get; set; }

        public ServerBusyHandler BusyHandler { private get; set; }

        public ModelChangedHandler ChangedHandler { private get; set; }

        public void QueueAnswer(CommandAnswer data) { }

        public void HandleConnection(CommandAnswer answer) { }

        public void HandleEventData(BridgeCommand command, CommandAnswer data, bool runAndWait) { }

        public void HandleRendererEventType(int eventType, byte[] bytes) { }

        public void HandleRendererDataBlock(byte[] bytes) { }

        public void HandleServerCommand(CommandAnswer data)
        {
            // SendResponse is compared as text, so only the exact string "True" triggers a
            // response; "true" or null skips it.
            if (data.SendResponse == "True")
            {
                CommandManager.Run(new ResponseCommand());
            }
            if (data.RefreshDueToConflicts != null)
            {
                HandleModelChangeOnServer(data.RefreshDueToConflicts);
            }
        }

        public void HandleModelChangeOnServer(String[] modelTags)
        {
            // With no change handler assigned, model changes reported by the server are dropped
            // silently.
            if (ChangedHandler != null)
            {
                ChangedHandler.HandleModelChangeOnServer(new ModelChangeInfo(modelTags));
            }
        }
        
        public void HandleConflict(System.Collections.Generic.List<NConflict> conflicts)
        {
            APIEngine.ClearConflicts(conflicts);
        }

        public void HandleServerLocked(ICommunicationErrorHandler communicationErrorHandler, BridgeCommand command, NServerLockedInfo lockedInfo, bool runAndWait)
        {
            // Without a busy handler a locked server is reported at once by throwing; with one,
            // this method returns without waiting.
            if (BusyHandler == null)
            {
                throwServerBusyException(lockedInfo);
            }
        }

        public void HandleLowPriorityError(BridgeCommand command, Exception exception) { }

        /// <summary>
        /// Polls until the server is free or TimeOut milliseconds have passed, and throws if it is
        /// still locked.
        /// </summary>
        public void WaitForServer(NServerLockedInfo lockedInfo)
        {
            BusyHandler.PreWaitForServer(lockedInfo.HostName, lockedInfo.UserName);
            bool isServerBusy = true;
            // The lock is checked only after each sleep, so there is always a first sleep; with
            // TimeOut 0 the loop never runs and the busy exception is thrown.
            for (long waitedMS = 0; isServerBusy && waitedMS < BusyHandler.TimeOut; isServerBusy = CommandManager.IsServerLocked())
            {
                // Sleeps at most one second and shortens the last step to what remains; TimeOut
                // 2500 gives sleeps of 1000, 1000 and 500.
                long waitMS = Math.Min(1000, BusyHandler.TimeOut - waitedMS);
                Thread.Sleep((int)waitMS);
                waitedMS += waitMS;
            }
            BusyHandler.PostWaitForServer(isServerBusy);
            if (isServerBusy)
            {
                throwServerBusyException(lockedInfo);
            }
        }

        private void throwServerBusyException(NServerLockedInfo lockedInfo)
        {
            RallaVik.CsException csException = new CsException("Server_is_in_use_by_another_client");
            csException.AddParameterPair("Host_name", lockedInfo.HostName);
            csException.AddParameterPair("Username", lockedInfo.UserName);
            throw csException;
        }
    }
}
