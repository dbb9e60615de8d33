/*
 * Reports license, communication and command-answer failures for a main window, moving dialog and
 * exception work onto the UI dispatcher thread where needed.
 */
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.Logging;
using RallaVik;
using IxteTia.Util;
using System;

namespace IxteTia.Bridge
{
	public class DesktopCommunicationErrorHandler : ICommunicationErrorHandler
	{
		public MainWindow mainWindow { get; protected set; }
		public DesktopApplication desktopApp { get; protected set; }

		public DesktopCommunicationErrorHandler(MainWindow mainWindow, DesktopApplication desktopApp)
		{
			this.mainWindow = mainWindow;
			this.desktopApp = desktopApp;
		}

		public void HandleLicenseExpired(string url)
		{
			DialogUtil.ShowLicenseExpiredDialog(url);

			// Close the client
			App.DesktopApplication.CloseAllWindows();
		}

		public void HandleCommunicationException(Exception ex)
		{
			Logger.Log(ex.Message);
			// Invoke blocks the caller until the error dialog call has run on the window's
			// dispatcher.
			mainWindow.Dispatcher.Invoke(new Action(() => App.ShowErrorDialog(ex)));
		}

		public void HandleCommandAnswerException(BridgeCommand command, Exception ex)
		{
			// For a null or non-API command off the dispatcher thread, the exception is rethrown
			// on the dispatcher and this method returns; otherwise it is thrown to the caller.
			if (command == null || !command.IsAPICommand())
			{
				if (System.Threading.Thread.CurrentThread != desktopApp.WindowManager.GetDispatcher().Thread)
				{
					desktopApp.WindowManager.GetDispatcher().BeginInvoke((Action)(() => { throw ex; }));
					return;
				}
			}

			throw ex;
		}
	}
}
