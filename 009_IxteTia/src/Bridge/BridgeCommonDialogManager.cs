/*
 * Shows server dialogs that are not dialog views and sends the user's answer back through the
 * command manager. Each dialog is owned by the topmost modal dialog view if one is open, and by
 * the main view's window otherwise. If the response carries an exception, the reply is sent and
 * awaited before the exception is rethrown to the caller.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Rennetor.NData;

using Rennetor.Command;
using IxteTia.XFiles;

namespace IxteTia.Bridge
{
    /// <summary>
    /// A class for handling server common dialogs.
    /// </summary>
	public class BridgeCommonDialogManager : BridgeDialogManager
	{
		MainWindow mainWindow;

        public bool IsShowingClientDialog { get; private set; }
        
		public BridgeCommonDialogManager(MainWindow mainWindow)
        {
			this.mainWindow = mainWindow;
            IsShowingClientDialog = false;
		}

        public override void HandleClientDialog(DialogViewWindow dialog, NDialogContent dialogContent, List<NWidgetChange> widgetChanges) 
        {
           // disregard empty dialogs or dialog views
            if (dialogContent == null || !dialogContent.HasDialog() || dialogContent.IsDialogView())
            {
                return;
            }
           
            // The main view's window is the default owner; an open modal dialog view on top of the
            // stack replaces it, so the dialog appears above that view.
            var owner = mainWindow.MainView.GetOwner();

            if (mainWindow.DialogViewManager.DialogWindowStack.Count() > 0)
            {
                owner = mainWindow.DialogViewManager.Windows[mainWindow.DialogViewManager.DialogWindowStack.Peek()];
            }
 
            var bridgeDialog = new BridgeDialog(dialogContent.GetDialog(), mainWindow, owner);
            IBridgeDialogResponse response = null;
            // The flag is true only while ShowDialog blocks; the finally block clears it even when
            // showing the dialog throws.
            IsShowingClientDialog = true;
            try
            {
                response = bridgeDialog.ShowDialog();
            }
            finally
            {
                IsShowingClientDialog = false;
            }

            if (response != null)
            {
                Exception ex = response.GetException();
                if (ex != null)
                {
                    // The server's reply must be delivered before the exception leaves this
                    // method, so the command is run and awaited rather than just queued.
                    mainWindow.CommandManager.RunAndWait(response.GetResponseCommand(mainWindow));
                    throw ex;
                }
                else
                {
                    mainWindow.CommandManager.Run(response.GetResponseCommand(mainWindow));
                }
            }
        }
	}
}
