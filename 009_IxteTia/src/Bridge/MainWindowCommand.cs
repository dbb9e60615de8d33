/*
 * Base class for commands tied to one main window. Each command adds the window's Tag as
 * DesktopTag, and a command can be sent only when the base check passes and the main view is still
 * open.
 */
using System;
using Rennetor.Command;

namespace IxteTia.Bridge
{
	public abstract class MainWindowCommand : BridgeCommand
	{
		private MainWindow mainWindow;

		public MainWindowCommand(MainWindow mainWindow, CommandType type) : base(type)
		{
            AddParameter("DesktopTag", mainWindow.Tag);
            this.mainWindow = mainWindow;
        }

        public override bool CommandIsSendable(bool disposeCommandSent, DateTime lastErrorTime)
        {
            if (!base.CommandIsSendable(disposeCommandSent, lastErrorTime))
            {
                return false;
            }

            return !mainWindow.MainView.IsClosed();
        }
    }
}
