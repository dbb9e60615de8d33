using System;

namespace IxteTia.Bridge
{
    /// <summary>
    /// The answer to a server dialog: the command that carries it back to the server, and an
    /// exception when the dialog could not be answered (the reply is still sent, then it is thrown).
    /// </summary>
    public interface IBridgeDialogResponse
    {
        DialogResponseCommand GetResponseCommand(MainWindow mainWindow);

        Exception GetException();
    }
}
