using System;
using System.IO;

namespace Rennetor.SolidEdgeAddIn.Util
{
    /// <summary>
    /// Writes what goes wrong inside the add-in to a debug file in the temp folder, since the
    /// add-in must not throw into the CAD program.
    /// </summary>
    public static class DebugMsgOutputer
    {
        public static readonly string DebugFile = Path.Combine(Path.GetTempPath(), "SolidEdge_debug_output.txt");

        /// <summary>Appends the exception to the file, or starts the file anew when append is false.</summary>
        public static void writeExceptionToFile(Exception e, bool append)
        {
            string text = DateTime.Now.ToString("s") + ": " + e + Environment.NewLine;
            try
            {
                if (append)
                    File.AppendAllText(DebugFile, text);
                else
                    File.WriteAllText(DebugFile, text);
            }
            catch (IOException)
            {
            }
        }
    }
}
