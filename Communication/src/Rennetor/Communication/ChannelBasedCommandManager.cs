using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RallaVik;
using Rennetor.Command;
using Rennetor.Logging;
using Rennetor.NData;

namespace Rennetor.Communication
{
    /// <summary>
    /// Runs commands over a channel of text messages: each command goes out as one JSON message
    /// with an id, and the server's message with that id is its answer. Messages with id 0 are
    /// commands of the server.
    /// </summary>
    public abstract class ChannelBasedCommandManager : BridgeCommandManager
    {
        private const int AttachmentBlockSize = 65536;

        /// <summary>
        /// How long the client tries to reach the server before it gives up.
        /// </summary>
        public class TimeoutSettings
        {
            public static readonly TimeoutSettings DEFAULT = new TimeoutSettings(Timeout.Infinite);

            /// <summary>
            /// A reconnect gives up soon, so that the user may try again.
            /// </summary>
            public static readonly TimeoutSettings RECONNECT = new TimeoutSettings(10000);

            public int ConnectMilliseconds { get; private set; }

            public TimeoutSettings(int connectMilliseconds)
            {
                ConnectMilliseconds = connectMilliseconds;
            }
        }

        private readonly Dictionary<long, TaskCompletionSource<CommandAnswer>> waiting = new Dictionary<long, TaskCompletionSource<CommandAnswer>>();
        private readonly Dictionary<long, BridgeCommand> sent = new Dictionary<long, BridgeCommand>();
        private long lastId;
        private int blockingCommands;
        private bool disposeCommandSent;
        private DateTime lastErrorTime = DateTime.MinValue;

        protected TimeoutSettings timeoutSettings = TimeoutSettings.DEFAULT;

        /// <summary>
        /// The session's information, from the answer of service 80.
        /// </summary>
        public Dictionary<string, object> SessionInfo { get; private set; }

        protected ChannelBasedCommandManager(ICommandAnswerHandler[] answerHandlers, IClientBlocker clientBlocker, ICommunicationErrorHandler errorHandler)
            : base(answerHandlers, clientBlocker, errorHandler)
        {
            SessionInfo = new Dictionary<string, object>();
        }

        public abstract bool IsConnected { get; }

        public override bool IsRunningBlockingCommand
        {
            get { return blockingCommands > 0; }
        }

        public void SetTimeoutSettings(TimeoutSettings settings)
        {
            timeoutSettings = settings;
        }

        /// <summary>
        /// Sends one text message; throws when the channel fails.
        /// </summary>
        protected abstract void Send(string message);

        public void handleServiceAnswer(CommandAnswer answer)
        {
            if (answer != null && answer.Jsonmap != null)
            {
                foreach (KeyValuePair<string, object> entry in Util.JSONConverter.fromJSON(answer.Jsonmap))
                {
                    SessionInfo[entry.Key] = entry.Value;
                }
            }
        }

        /// <summary>
        /// Blocks the client while it waits, unless the command says otherwise. Returns null when
        /// the command may not be sent, or when the connection failed, after the error handler
        /// heard of it.
        /// </summary>
        public override CommandAnswer RunAndWait(BridgeCommand command)
        {
            if (!IsSendable(command))
            {
                return null;
            }
            bool block = command.BlockClient();
            if (block)
            {
                Interlocked.Increment(ref blockingCommands);
                if (clientBlocker != null)
                {
                    clientBlocker.Block(command, true);
                }
            }
            CommandAnswer answer;
            try
            {
                answer = Exchange(command);
            }
            finally
            {
                if (block)
                {
                    Interlocked.Decrement(ref blockingCommands);
                    if (clientBlocker != null)
                    {
                        clientBlocker.Block(command, false);
                    }
                }
            }
            return answer == null ? null : HandleAnswer(command, answer);
        }

        public override void Run(BridgeCommand command)
        {
            if (!IsSendable(command))
            {
                return;
            }
            long id = Interlocked.Increment(ref lastId);
            lock (waiting)
            {
                sent[id] = command;
            }
            try
            {
                Send(ToMessage(command, id));
            }
            catch (Exception ex)
            {
                lastErrorTime = DateTime.Now;
                errorHandler.HandleCommunicationException(ex);
            }
        }

        /// <summary>
        /// Asks the command whether it may go, given whether the client's DisposeCommand went
        /// before; a DisposeCommand itself is noted here.
        /// </summary>
        private bool IsSendable(BridgeCommand command)
        {
            if (!command.CommandIsSendable(disposeCommandSent, lastErrorTime))
            {
                return false;
            }
            if (command is DisposeCommand)
            {
                disposeCommandSent = true;
            }
            return true;
        }

        public override bool IsServerLocked()
        {
            CommandAnswer answer = Exchange(new BridgeCommand(BridgeCommand.CommandType.SERVER_LOCKED));
            return answer != null && answer.ServerAnswer() == ServerAnswerType.Locked;
        }

        /// <summary>
        /// Sends the command and waits for the answer with its id; null, after the error handler
        /// heard of it, when the command could not be sent or the connection ended first.
        /// </summary>
        protected CommandAnswer Exchange(BridgeCommand command)
        {
            long id = Interlocked.Increment(ref lastId);
            TaskCompletionSource<CommandAnswer> answer = new TaskCompletionSource<CommandAnswer>();
            lock (waiting)
            {
                waiting[id] = answer;
            }
            try
            {
                if (!IsConnected)
                {
                    throw new CsException("Not_connected_to_a_server");
                }
                Send(ToMessage(command, id));
                return answer.Task.Result;
            }
            catch (Exception ex)
            {
                lastErrorTime = DateTime.Now;
                errorHandler.HandleCommunicationException(ex is AggregateException ? ex.InnerException : ex);
                return null;
            }
            finally
            {
                lock (waiting)
                {
                    waiting.Remove(id);
                }
            }
        }

        /// <summary>
        /// Takes one message of the server: a part of a renderer event, handed on at once so that
        /// the parts stay in order; the answer a command waits for; or else something for the
        /// answer handlers, queued in the order it came and then handled apart from the receiving,
        /// so that the handlers may send commands.
        /// </summary>
        protected void Receive(string message)
        {
            CommandAnswer answer = CommandAnswer.FromJson(message);
            if (answer.RendererEventType != null || answer.RendererData != null)
            {
                HandleRendererEvent(answer);
                return;
            }
            TaskCompletionSource<CommandAnswer> waiter;
            BridgeCommand command;
            lock (waiting)
            {
                waiting.TryGetValue(answer.Id, out waiter);
                sent.TryGetValue(answer.Id, out command);
                sent.Remove(answer.Id);
            }
            if (waiter != null)
            {
                waiter.TrySetResult(answer);
            }
            else
            {
                QueueUnrequested(answer);
                Task.Run(() => HandleUnrequested(command, answer, answer.Id == 0));
            }
        }

        /// <summary>
        /// Ends every wait with the loss. With no command waiting, the error handler hears of it
        /// here; what it throws is logged, as no caller is there to take it.
        /// </summary>
        protected void ConnectionLost(Exception reason)
        {
            List<TaskCompletionSource<CommandAnswer>> waiters;
            lastErrorTime = DateTime.Now;
            lock (waiting)
            {
                waiters = new List<TaskCompletionSource<CommandAnswer>>(waiting.Values);
            }
            foreach (TaskCompletionSource<CommandAnswer> waiter in waiters)
            {
                waiter.TrySetException(reason);
            }
            if (waiters.Count == 0)
            {
                try
                {
                    errorHandler.HandleCommunicationException(reason);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex.Message);
                }
            }
        }

        /// <summary>
        /// The command as a message: its id, type, logical channel, parameters, and each
        /// attachment's blocks joined as Base64.
        /// </summary>
        private static string ToMessage(BridgeCommand command, long id)
        {
            JObject attachments = new JObject();
            foreach (string tag in command.Attachments)
            {
                MemoryStream content = new MemoryStream();
                byte[] block;
                while ((block = command.GetAttachmentBlock(tag, AttachmentBlockSize)).Length > 0)
                {
                    content.Write(block, 0, block.Length);
                }
                attachments[tag] = Convert.ToBase64String(content.ToArray());
            }
            JObject message = new JObject();
            message["Id"] = id;
            message["Type"] = command.CommandName.ToString();
            message["Channel"] = command.GetLogicalCommunicationChannel().ToString();
            message["Parameters"] = JObject.FromObject(command.Parameters);
            message["Attachments"] = attachments;
            return message.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
