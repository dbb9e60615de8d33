using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using RallaVik;

namespace Rennetor.NativeCommunication
{
    /// <summary>
    /// Runs an external CAD import program on the client: the program at clientPath gets the CAD
    /// type, the model, the folder to search for the model's referenced files, a new folder for
    /// the translated files and the log file, then the import's properties, as its arguments. The
    /// status bar's cancel button ends it.
    /// </summary>
    class ExternalCadImport
    {
        private CadOperation cadOperation;

        public ExternalCadImport(
            CadOperation cadOperation)
        {
            this.cadOperation = cadOperation;
        }

        /// <summary>
        /// Returns one array: a pair of entries for each translated file, its full path and its
        /// file name. A program that is missing, cancelled or ends with a nonzero code throws.
        /// </summary>
        public String[][] runExternalImport(
            String clientPath, String cadType,
            String modelPath, String modelSearchDir,
            String[] cadProp,
            String logFile)
        {
            if (!File.Exists(clientPath))
            {
                CsException missing = new CsException("The_external_import_program_was_not_found");
                missing.AddParameterPair("Program", clientPath);
                throw missing;
            }

            String outputDir = Path.Combine(
                                SystemUtil.GetTempDir(), "import" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(outputDir);

            List<String> args = new List<String> {
                    cadType, modelPath, modelSearchDir, outputDir, logFile };
            args.AddRange(cadProp ?? new String[0]);

            ProcessStartInfo info = new ProcessStartInfo(
                                        clientPath,
                                        String.Join(" ", args.Select(a => "\"" + (a ?? "").Replace("\"", "\\\"") + "\"")));
            info.UseShellExecute = false;

            cadOperation.SetProgress(0);
            using (Process process = Process.Start(info))
            {
                while (!process.WaitForExit(100))
                {
                    if (cadOperation.CancelButtonClicked)
                    {
                        process.Kill();
                        process.WaitForExit();
                        throw new CsException("The_external_import_was_cancelled");
                    }
                }

                if (process.ExitCode != 0)
                {
                    CsException failed = new CsException("The_external_import_failed");
                    failed.AddParameterPair("ExitCode", process.ExitCode.ToString());
                    throw failed;
                }
            }
            cadOperation.SetProgress(1);

            String[] translated = Directory.GetFiles(outputDir);
            Array.Sort(translated);
            List<String> files = new List<String>();
            foreach (String file in translated)
            {
                files.Add(file);
                files.Add(SystemUtil.GetFileName(file, true));
            }
            return new String[][] { files.ToArray() };
        }
    }
}
