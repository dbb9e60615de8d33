using System;

namespace Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging
{
    /// <summary>
    /// The log that the Inventor link and the one-window add-in write to.
    /// </summary>
    public interface ILogHandler
    {
        void Log(string message);

        void LogException(Exception exception);
    }
}
