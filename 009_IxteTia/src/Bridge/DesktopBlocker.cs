using Rennetor.Command;
using Rennetor.Communication;
using System;
using System.Collections.Generic;

namespace IxteTia.Bridge
{
	/// <summary>
	/// Blocks and unblocks the desktop windows while a command runs; API commands never block.
	/// </summary>
	public class DesktopBlocker : IClientBlocker
	{
		public DesktopApplication desktopApp { get; protected set; }

		public DesktopBlocker(DesktopApplication desktopApp)
		{
			this.desktopApp = desktopApp;
		}

		public void Block(BridgeCommand command, bool block)
		{
			if(command.IsAPICommand())
			{
				return;
			}

			if (System.Threading.Thread.CurrentThread != desktopApp.WindowManager.GetDispatcher().Thread)
			{
				desktopApp.WindowManager.GetDispatcher().BeginInvoke((Action)(() => doBlock(command, block)));
			}
			else
			{
				doBlock(command, block);
			}
		}

		/// <summary>
		/// For commands that open a new desktop, the desktops blocked at block time are recorded on
		/// the command, so unblocking releases only those and leaves the new desktop alone.
		/// </summary>
		private void doBlock(BridgeCommand command, bool block)
		{
			List<String> desktopsBlocked = null;

			// Check for new desktops and new windows opened by the parent command
			if (command.WillOpenNewDesktop)
			{
				desktopsBlocked = block ? new List<string>() : command.BlockedDesktops;
				if (block)
				{
					command.BlockedDesktops = desktopsBlocked;
				}
			}

			// Block the windows
			foreach (MainWindow window in desktopApp.WindowManager)
			{
				// If block or we track the blocking and the desktop is in the list of blocked desktops
				if (block || (desktopsBlocked == null || desktopsBlocked.Contains(window.Tag)))
				{
					// if it's block add the desktop to the list
					if (block && desktopsBlocked != null)
					{
						desktopsBlocked.Add(window.Tag);
					}

					// First block any open dialogs, avoid blocking if one is already open and it's not a subdesktop blocking event
					if (!window.DialogViewManager.Block(block))
					{
						window.Block(block, command.WillOpenNewDesktop);
					}
				}
			}

			// Block XPlayer
			IxteTia.XFiles.XPlayer.SetXBlocking(block);
		}

	}
}
