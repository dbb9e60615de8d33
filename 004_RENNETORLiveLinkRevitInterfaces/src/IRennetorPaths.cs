/*
 * Declares settable document, root and plugin folder paths with a logger, plus the logger contract
 * for messages and exceptions.
 */
using System;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
    public interface IRennetorPaths
    {
        string DocFolder { get; set; }

        string CsRoot { get; set; }

        string PluginsFolder { get; set; }

        ILogger Logger { get; }
    }

    public interface ILogger
    {
        void Log(string message);

        void LogException(Exception ex);
    }
}
