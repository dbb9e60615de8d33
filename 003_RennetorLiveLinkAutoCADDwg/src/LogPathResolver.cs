using System;
using System.IO;

namespace Rennetor.LiveLink.AutoCAD.Dwg
{
    public class LogPathResolver
    {
        /// <returns>the folder under which the copies of exported files are kept</returns>
        public string GetLoggingPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                "Rennetor", "LiveLinkAutoCAD", "Logs");
        }
    }
}
