using System;
using System.Collections.Generic;
using System.IO;
using Rennetor.Logging;

namespace Rennetor.Communication
{
    /// <summary>
    /// Keeps the files the server hands to the client in a temporary folder until the client
    /// removes them.
    /// </summary>
    public class FileManager
    {
        private readonly object owner;
        private readonly List<string> temporaryFiles = new List<string>();

        public IBridgeCommandManager CommandManager { get; set; }

        /// <param name="owner">the client window the files belong to; null for none</param>
        public FileManager(object owner)
        {
            this.owner = owner;
        }

        /// <returns>the path of the stored file</returns>
        public string SaveTemporaryFile(string name, byte[] content)
        {
            string folder = Path.Combine(Path.GetTempPath(), "rennetor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Path.GetFileName(name));
            File.WriteAllBytes(path, content ?? new byte[0]);
            lock (temporaryFiles)
            {
                temporaryFiles.Add(path);
            }
            return path;
        }

        /// <summary>
        /// A file that cannot be deleted is logged and left.
        /// </summary>
        public void RemoveTemporaryFiles()
        {
            lock (temporaryFiles)
            {
                foreach (string path in temporaryFiles)
                {
                    try
                    {
                        Directory.Delete(Path.GetDirectoryName(path), true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex.Message);
                    }
                }
                temporaryFiles.Clear();
            }
        }
    }
}
