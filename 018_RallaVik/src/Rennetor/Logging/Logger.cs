using System;
using System.Diagnostics;

namespace Rennetor.Logging
{
    /// <summary>
    /// The client's diagnostic log. Each message becomes one time-stamped trace line, so it goes
    /// wherever the process's trace listeners send it.
    /// </summary>
    public class Logger
    {
        public static void Log(string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
        }
    }
}
