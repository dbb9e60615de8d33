/*
 * Appends each message as one line to a text file, prefixed with the local time in sortable
 * format.
 */
using System;
using System.IO;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    /// <summary>Writes the link's log lines, with a timestamp to a file.</summary>
    public class Logger : ILogger
    {
        private readonly string fileName;

        public Logger(string fileName)
        {
            this.fileName = fileName;
        }

        public void Log(string message)
        {
            // The file is opened, created if absent, and closed again on every call.
            File.AppendAllText(fileName, DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
        }

        public void LogException(Exception ex)
        {
            // Writes the exception's type, message and stack trace as ToString renders them.
            Log(ex.ToString());
        }
    }
}
