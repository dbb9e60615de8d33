/*
 * Wraps the outcome of a file dialog, either a chosen path or an exception, which reaches the main
 * window as a "FileResponse" command.
 */
using System;

namespace IxteTia.Bridge
{
  public class FileDialogResponse : IBridgeDialogResponse 
  {
    private readonly string result;
    private readonly Exception exception;

    public FileDialogResponse(string result)
    {
      this.result = result;
    }

    public FileDialogResponse(Exception exception)
    {
      this.exception = exception;
    }

    /// <summary>
    /// A null result, as after the exception constructor, is sent as is.
    /// </summary>
    public DialogResponseCommand GetResponseCommand(MainWindow mainWindow)
    {
      return new DialogResponseCommand(mainWindow, "FileResponse", result);
    }

    public Exception GetException()
    {
      return exception;
    }
  }
}
