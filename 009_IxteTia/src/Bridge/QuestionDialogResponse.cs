/*
 * Holds a question dialog's reply text and, when auto-answering failed, an exception. The reply is
 * sent as a QuestionResponse command.
 */
using System;
using System.Windows;

namespace IxteTia.Bridge
{
	public class QuestionDialogResponse : IBridgeDialogResponse
    {
		private readonly string result = MessageBoxResult.Cancel.ToString();
		private readonly Exception exception;
		
		public QuestionDialogResponse(string result)
        {
			this.result = result;
		}
		
		/// <summary>
		/// The escape answer is still sent as the reply, and the exception lets the caller rethrow
		/// it once the reply has been delivered.
		/// </summary>
		public QuestionDialogResponse(string escapeAnswer, Exception exception)
        {
			this.result = escapeAnswer;
			this.exception = exception;
		}
		
        public DialogResponseCommand GetResponseCommand(MainWindow mainWindow)
        {
            return new DialogResponseCommand(mainWindow, "QuestionResponse", result);
        }

        public Exception GetException()
        {
            return exception;
        }
	}
}
