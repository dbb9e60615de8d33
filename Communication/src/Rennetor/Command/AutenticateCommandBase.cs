using Rennetor.Communication;

namespace Rennetor.Command
{
    /// <summary>
    /// Signs the session in with the manager's user name and password hash.
    /// </summary>
    public class AutenticateCommandBase : BridgeCommand
    {
        public object ServerBusyCallback { get; private set; }

        public object UnlockServerCallback { get; private set; }

        protected AutenticateCommandBase(string username, string passwordHash)
            : base(CommandType.AUTHENTICATE)
        {
            AddParameter("Username", username);
            AddParameter("PasswordHash", passwordHash);
        }

        /// <summary>
        /// The credentials are read from the manager when the command is made, so they must be
        /// set on it first. The callbacks are kept for the caller that handles a busy server.
        /// </summary>
        public static AutenticateCommandBase create(IBridgeCommandManager manager, object serverBusyCallback, object unlockServerCallback)
        {
            BridgeCommandManager bridgeManager = (BridgeCommandManager)manager;
            return new AutenticateCommandBase(bridgeManager.Username, bridgeManager.PasswordHash)
            {
                ServerBusyCallback = serverBusyCallback,
                UnlockServerCallback = unlockServerCallback
            };
        }
    }
}
