/*
 * Reads a text file into an array of its lines, and deletes a file and reports whether it is gone.
 */
using System.Collections.Generic;
using System.IO;

using RallaVik;

namespace IxteTia.Util
{
    public class CsFileUtil
    {
        public static string[] ReadTextFile(string filePath)
        {
            List<string> lines = new List<string>();

            StreamReader streamReader = null;
            try
            {
                // Errors from opening or reading the file that are IOExceptions, such as a missing
                // file, come back as CsException carrying only the message. Other exception types
                // pass through unchanged.
                streamReader = File.OpenText(filePath);
                while (true)
                {
                    // ReadLine strips line terminators and returns null at end of file, which ends
                    // the loop.
                    string line = streamReader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    lines.Add(line);
                }
            }
            catch (IOException e)
            {
                throw new CsException(e.Message);
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }

            return lines.ToArray();
        }

        /// <summary>
        /// A null file counts as success. Otherwise the result is the Exists check made after
        /// Delete.
        /// </summary>
        public static bool DeleteFile(FileInfo file)
        {
            if (file != null)
            {
                file.Delete();
                return !file.Exists;
            }
            return true;
        }
    }
}
