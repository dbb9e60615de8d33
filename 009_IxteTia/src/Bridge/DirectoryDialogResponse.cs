/*
 * Wraps the outcome of a directory dialog, either a chosen path or an exception, so that the main
 * window can receive it as a "DirectoryResponse" command.
 */
using System;

namespace IxteTia.Bridge
{
  public class DirectoryDialogResponse : IBridgeDialogResponse 
  {
    private readonly string result;
    private readonly Exception exception;

    public DirectoryDialogResponse(string result)
    {
      this.result = result;
    }

    public DirectoryDialogResponse(Exception exception)
    {
      this.exception = exception;
    }
    
    /// <summary>
    /// Sends the stored path unchanged; it is null when this object was built from an exception.
    /// </summary>
    public DialogResponseCommand GetResponseCommand(MainWindow mainWindow)
    {
      return new DialogResponseCommand(mainWindow, "DirectoryResponse", result);
    }

    public Exception GetException()
    {
      return exception;
    }
  }
}
