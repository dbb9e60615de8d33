using System;

namespace IxteTia.Bridge
{

  public class RequestDialogResponse : IBridgeDialogResponse 
  {
    private readonly string result;
    private readonly Exception exception;

    // A string that is reserved as a "cancel" marker when translating between Java->C# and C#->Java. If it's used
    // for anything else, then it's essentially a special message that needs to be ignored on both sides (because it means
    // cancel in the other direction). It's not easy to differentiate between "null" coming from the Java side and "null"
    // coming from the C# side.
    private const string CANCEL_MARKER = "CANCELED";
    
    public RequestDialogResponse(string result)
    {
      this.result = result;
    }

    /// <summary>
    /// The error constructor leaves result null, so a response command built from it carries
    /// cancel.
    /// </summary>
    public RequestDialogResponse(Exception exception)
    {
      this.exception = exception;
    }

    public DialogResponseCommand GetResponseCommand(MainWindow mainWindow)
    {
      string result = this.result;
      // A null answer is sent as the bare marker so the other side reads it as cancel; an empty
      // string is not null and passes through unchanged.
      if ( result == null )
      {
        result = CANCEL_MARKER;
      }
      else 
      {
        // Escaping keeps real answers apart from cancel: "CANCELED" becomes "CANCELED#", and
        // "CANCELED123" becomes "CANCELED#123".
        if (result.StartsWith(CANCEL_MARKER))
        {
          // Escape a return value starting with CANCELED
          // by inserting a separator right after the marker.
          result = CANCEL_MARKER + '#' + result.Substring(CANCEL_MARKER.Length);
        }
      }
      
      return new DialogResponseCommand(mainWindow, "RequestResponse", result);
    }

    public Exception GetException()
    {
      return exception;
    }
  }
}
