using System;
using System.Threading;
using Rennetor.Command;
using Rennetor.CommunicationUtil;
using Rennetor.Logging;
using Rennetor.NData;
using Util;

namespace Rennetor.Communication
{
    /// <summary>
    /// What every command manager holds: who the client is, and the handlers that hear of the
    /// server's answers, commands and errors.
    /// </summary>
    public abstract class BridgeCommandManager : IBridgeCommandManager, IDisposable
    {
        protected readonly ICommandAnswerHandler[] answerHandlers;
        protected readonly IClientBlocker clientBlocker;
        protected readonly ICommunicationErrorHandler errorHandler;

        public ClientType ClientType { get; protected set; }

        public CsServerLocator Server { get; set; }

        public string Username { get; set; }

        public string PasswordHash { get; set; }

        public string SessionToken { get; protected set; }

        public virtual bool SingleProcess
        {
            get { return false; }
        }

        public abstract bool IsRunningBlockingCommand { get; }

        protected BridgeCommandManager(ICommandAnswerHandler[] answerHandlers, IClientBlocker clientBlocker, ICommunicationErrorHandler errorHandler)
        {
            this.answerHandlers = answerHandlers ?? new ICommandAnswerHandler[0];
            this.clientBlocker = clientBlocker;
            this.errorHandler = errorHandler;
            SessionToken = "";
        }

        public abstract CommandAnswer RunAndWait(BridgeCommand command);

        public abstract void Run(BridgeCommand command);

        public abstract void CloseConnection();

        public abstract bool IsServerLocked();

        public bool IsNull()
        {
            return false;
        }

        public void Dispose()
        {
            CloseConnection();
        }

        /// <summary>
        /// Tells the handlers what the answer to a command they waited for holds beyond its result:
        /// an expired licence, a refusal, a locked server, the connection's first answer, and the
        /// answer itself, to apply at once; then the callback of a connect or sign-in that found the
        /// server busy or held.
        /// </summary>
        protected CommandAnswer HandleAnswer(BridgeCommand command, CommandAnswer answer)
        {
            if (answer.LicenseExpired != null)
            {
                errorHandler.HandleLicenseExpired(answer.LicenseExpired);
            }
            if (answer.Error != null)
            {
                errorHandler.HandleCommandAnswerException(command, new RallaVik.CsServerException(answer.Error));
            }
            foreach (ICommandAnswerHandler handler in answerHandlers)
            {
                if (answer.ServerAnswer() == ServerAnswerType.Locked)
                {
                    handler.HandleServerLocked(errorHandler, command, answer.ServerLockedInfo, true);
                }
                if (command.CommandName == BridgeCommand.CommandType.CONNECT)
                {
                    handler.HandleConnection(answer);
                }
                handler.HandleEventData(command, answer, true);
            }
            RunCallback(command, answer);
            return answer;
        }

        /// <summary>
        /// A busy server runs the busy callback that the connect or sign-in carries; a server that
        /// another client holds runs the sign-in's take-over with that client's session, or, with
        /// none offered, the busy callback's cancel. The action runs once the caller's step is over
        /// (on the caller's dispatcher, where it has one), as it may start the connect again.
        /// </summary>
        private static void RunCallback(BridgeCommand command, CommandAnswer answer)
        {
            AutenticateCommandBase signIn = command as AutenticateCommandBase;
            ServerBusyCallback busy = (command as ConnectCommand)?.ServerBusyCallback ?? signIn?.ServerBusyCallback;
            Action action = null;
            if (answer.ServerAnswer() == ServerAnswerType.ServerBusy && busy != null)
            {
                action = busy.ServerBusy;
            }
            else if (answer.ServerAnswer() == ServerAnswerType.Locked && signIn?.UnlockServerCallback?.UnlockServer != null)
            {
                action = () => signIn.UnlockServerCallback.UnlockServer(answer.ServerLockedInfo.Session);
            }
            else if (answer.ServerAnswer() == ServerAnswerType.Locked && signIn != null && busy != null)
            {
                action = busy.Cancel;
            }
            if (action != null)
            {
                (SynchronizationContext.Current ?? new SynchronizationContext()).Post(state => action(), null);
            }
        }

        /// <summary>
        /// Queues what the server sends on its own, or an answer nobody waits for, with the
        /// handlers, in the order it came.
        /// </summary>
        protected void QueueUnrequested(CommandAnswer answer)
        {
            HandleUnrequested(answer, handler => handler.QueueAnswer(answer));
        }

        /// <summary>
        /// Hands what the server sends on its own, or the answer of a command sent without
        /// waiting, to the handlers after it was queued. A handler's failure goes to the handlers
        /// as a low priority error, since no caller waits.
        /// </summary>
        protected void HandleUnrequested(BridgeCommand command, CommandAnswer answer, bool serverCommand)
        {
            HandleUnrequested(answer, handler =>
            {
                if (!serverCommand)
                {
                    handler.HandleEventData(command, answer, false);
                }
                else if (answer.Conflicts != null)
                {
                    handler.HandleConflict(answer.Conflicts);
                }
                else
                {
                    handler.HandleServerCommand(answer);
                }
            });
        }

        /// <summary>
        /// A part of a renderer event of the server, to the handlers: the part with the event's
        /// type starts it with its first data block, each later part brings a block, and an empty
        /// block ends it.
        /// </summary>
        protected void HandleRendererEvent(CommandAnswer answer)
        {
            byte[] block = answer.RendererData ?? new byte[0];
            HandleUnrequested(answer, handler =>
            {
                if (answer.RendererEventType != null)
                {
                    handler.HandleRendererEventType(answer.RendererEventType.Value, block);
                }
                else
                {
                    handler.HandleRendererDataBlock(block);
                }
            });
        }

        private void HandleUnrequested(CommandAnswer answer, Action<ICommandAnswerHandler> handle)
        {
            try
            {
                foreach (ICommandAnswerHandler handler in answerHandlers)
                {
                    handle(handler);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
                foreach (ICommandAnswerHandler handler in answerHandlers)
                {
                    handler.HandleLowPriorityError(null, ex);
                }
            }
        }
    }
}
