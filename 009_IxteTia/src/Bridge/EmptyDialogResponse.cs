/*
 * Response for dialogs that have no answer: it sends an EmptyResponse command with a null value
 * and never carries an exception.
 */
using System;

namespace IxteTia.Bridge
{
	public class EmptyDialogResponse : IBridgeDialogResponse
    {
        public DialogResponseCommand GetResponseCommand(MainWindow mainWindow)
        {
            return new DialogResponseCommand(mainWindow, "EmptyResponse", null);
        }

        public Exception GetException()
        {
            return null;
        }
	}
}
