using System;

namespace MineLia
{
    /// <summary>
    /// What the program hosting the desktop can ask of it: run actions and bridge commands on
    /// the server, close views, handle the model's file lock, add a user, cancel.
    /// </summary>
    public interface IDesktopUtils
    {
        void RunAction(String actionTag);

        void LeaveFullWindowMode();

        /// <param name="args">the parameters as name, value, name, value...</param>
        void RunBridgeCommand(String commandName, params String[] args);

        void RunBridgeCommand(String commandName, String arrayArgName, String[] arrayArg, params String[] args);

        /// <returns>the server's answer</returns>
        String RunBridgeCommandAndWait(String commandName, params String[] args);

        String RunBridgeCommandAndWait(String commandName, String arrayArgName, String[] arrayArg, params String[] args);

        /// <summary>
        /// Answers a command the server sent to the host.
        /// </summary>
        void SendAnswerToServer(String commandName, String answer);

        void CloseDesktopView(IDesktopView desktopView, Boolean silent);

        Boolean AcquireLock(String fileName);

        Boolean IsReadOnly(String fileName);

        void CleanUpFileLock();

        /// <summary>
        /// Adds a user that may sign in to the desktop.
        /// </summary>
        void AddUser(String userName);

        void Cancel(Boolean blocking);
    }
}
