using Rennetor.Communication;
using Rennetor.CommunicationUtil;

namespace Rennetor.Command
{
    /// <summary>
    /// Signs the session in with the manager's user name and password hash.
    /// </summary>
    public class AutenticateCommandBase : BridgeCommand
    {
        public ServerBusyCallback ServerBusyCallback { get; private set; }

        public UnlockServerCallback UnlockServerCallback { get; private set; }

        protected AutenticateCommandBase(string username, string passwordHash)
            : base(CommandType.AUTHENTICATE)
        {
            AddParameter("Username", username);
            AddParameter("PasswordHash", passwordHash);
        }

        /// <summary>
        /// The credentials are read from the manager when the command is made, so they must be
        /// set on it first. The answer runs the callbacks (a busy or held server).
        /// </summary>
        public static AutenticateCommandBase create(IBridgeCommandManager manager, ServerBusyCallback serverBusyCallback, UnlockServerCallback unlockServerCallback)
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
