/*
 * Implements the desktop utility interface by forwarding every request to the MainWindow given at
 * construction. Most calls wrap the request in a command object and pass it to that window's
 * CommandManager. Run sends it without waiting; RunAndWait blocks and returns the answer recorded
 * for this window. File locking calls go straight to the static FileLockManager. AddUser stores a
 * randomly generated, encrypted password for a new user through FileUserManager.
 */
using System;
using System.Security.Cryptography;
using Rennetor.Bridge;
using Rennetor.Command;
using Rennetor.FL;
using Rennetor.NData;
using RallaVik;
using Util;
using IDesktopView = MineLia.IDesktopView;
using IxteTia.Controls;
using IxteTia.Bridge;
using Communication;

// This namespace contains classes related to the main desktop window.
namespace IxteTia
{
    public class IxteTiaUtils : MineLia.IDesktopUtils
    {
        /// <summary>
        /// Set once by the constructor and never replaced, so all commands and views handled here
        /// belong to this one window.
        /// </summary>
        private MainWindow mainWindow;
        
        public IxteTiaUtils(MainWindow mainWindow) 
        {
            this.mainWindow = mainWindow;
        }

        public void RunAction(string actionTag)
        {
            WidgetUtil.RunAction(mainWindow, actionTag);
        }

        public void LeaveFullWindowMode()
        {
            mainWindow.CommandManager.Run(new LeaveFullWindowModeCommand(mainWindow));
        }

        /// <summary>
        /// args is read as flat name, value pairs, so it must have an even length. For example
        /// ("Path", "a.txt", "Mode", "r") adds Path=a.txt and Mode=r. With an odd count, args[i +
        /// 1] throws IndexOutOfRangeException.
        /// </summary>
        public void RunBridgeCommand(string commandName, params string[] args)
        {
            CadAddinCommand command = new CadAddinCommand(mainWindow, commandName);
            for (int i = 0; i < args.Length; i += 2)
                command.AddParameter(args[i], args[i + 1]);

            mainWindow.CommandManager.Run(command);
        }
        
        public void RunBridgeCommand(string commandName, string arrayArgName, string[] arrayArg, params string[] args)
        {
            CadAddinCommand command = new CadAddinCommand(mainWindow, commandName);
            // The array goes under its own parameter name, added before the pairs from args.
            command.AddParameter(arrayArgName, arrayArg);
            for (int i = 0; i < args.Length; i += 2)
                command.AddParameter(args[i], args[i + 1]);

            mainWindow.CommandManager.Run(command);
        }

        public string RunBridgeCommandAndWait(string commandName, params string[] args)
        {
            CadAddinCommand command = new CadAddinCommand(mainWindow, commandName);
            for (int i = 0; i < args.Length; i += 2)
                command.AddParameter(args[i], args[i + 1]);

            // Blocks until the command manager returns. The reply is looked up by this window's
            // Tag, so the answer returned is the one for the window that sent the command.
            CommandAnswer response = mainWindow.CommandManager.RunAndWait(command);
            CommandAnswerForm cadaddinData = response.GetMainWindow(mainWindow.Tag).CadAddinData;
            return cadaddinData.Answer;
        }

        public string RunBridgeCommandAndWait(string commandName, string arrayArgName, string[] arrayArg, params string[] args)
        {
            CadAddinCommand command = new CadAddinCommand(mainWindow, commandName);
            command.AddParameter(arrayArgName, arrayArg);
            for (int i = 0; i < args.Length; i += 2)
                command.AddParameter(args[i], args[i + 1]);

            CommandAnswer response = mainWindow.CommandManager.RunAndWait(command);
            CommandAnswerForm cadaddinData = response.GetMainWindow(mainWindow.Tag).CadAddinData;
            return cadaddinData.Answer;
        }

        public void SendAnswerToServer(string commandName, string answer)
        {
            // This sends a reply rather than a request, under the fixed parameter names Command
            // and Answer.
            CadAddinResponseCommand command = new CadAddinResponseCommand(mainWindow);
            command.AddParameter("Command", commandName);
            command.AddParameter("Answer", answer);

            mainWindow.CommandManager.Run(command);
        }

        public void CloseDesktopView(IDesktopView desktopView, bool silent)
        {
            mainWindow.CloseDesktopView(desktopView, silent);
        }

        // Use to (try to) acquire the lock manually when exiting immediately after.
        public bool AcquireLock(string fileName)
        {
            return FileLockManager.AcquireLock(fileName);
        }

        // Check if we're in read-only mode using the common file.
        public bool IsReadOnly(string fileName)
        {
            return FileLockManager.IsReadOnly(fileName);
        }

        public void CleanUpFileLock()
        {
            FileLockManager.CleanUp();
        }

        public void AddUser(string userName)
        {
            // Add new root user to the file host so that it is possible to log on to the desktop.
            FileUserManager fum = new FileUserManager();
            // Thirty-two random bytes become a 44-character Base64 string: 10 full 3-byte groups
            // plus 2 leftover bytes, padded to 11 groups of 4. That string is passed through
            // SecurityUtil.Encrypt before it is stored and saved.
            byte[] randomBytes = new byte[32];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(randomBytes);
            string passwd = Convert.ToBase64String(randomBytes);
            passwd = new string(SecurityUtil.Encrypt(passwd.ToCharArray()));
            fum.UserToPassword[userName] = passwd;
            fum.Save();
        }

        public void Cancel(bool blocking)
        {
            // Cancellation is sent as a ProgressCommand, with blocking passed through unchanged.
            mainWindow.CommandManager.Run(new ProgressCommand(mainWindow, true, -1, blocking));
        }

    }
}
