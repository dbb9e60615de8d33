using System;
using Rennetor.Logging;

namespace Rennetor.LiveLink.Inventor.BidirectionalOneWindowShared.Logging
{
    /// <summary>
    /// Writes the add-in's log lines to the shared logger.
    /// </summary>
    public class LogHandler : ILogHandler
    {
        public void Log(string message)
        {
            Logger.Log(message);
        }

        public void LogException(Exception exception)
        {
            Logger.Log(exception.ToString());
        }
    }
}
