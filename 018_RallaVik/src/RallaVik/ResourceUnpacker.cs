using System;
using System.IO.Compression;
using Rennetor.Logging;
using RallaVik;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace RallaVik
{
    /// <summary>
    /// Class that can copy a library from an archive.
    /// This means that it can replace the regular java.library.path with a search path into a jar instead.
    /// </summary>
    public class ResourceUnpacker
    {
        /// <summary>
        /// Returned when the archive file does not exist. It is kept apart from 0 for success and
        /// -1 for failure.
        /// </summary>
        public const int ARCHIVE_DOES_NOT_EXIST = 200;

        /// <summary>
        /// Records "&lt;zip&gt;/&lt;prefix&gt;" for each prefix that was extracted in this process.
        /// </summary>
        static private ISet<string> unpacked = new HashSet<String>();

        /// <summary>
        /// Copy the resources that resides at the given path (multiple paths can be used for a given library)
        /// from a given Zip-archive. The location where the file will be copied is the same as the current
        /// directory, i.e. the place where the executing module resides.
        /// This function can be used to fetch runtime libraries from a jar instead of having them stored
        /// externally in the filesystem.
        ///
        /// If the executing application is already inside a jar, there's no need to use this function.
        /// Actually - that will mess things up quite heavily ...
        /// </summary>
        /// <param name="zipFilename">the zip-file that stores the library</param>
        /// <param name="targetDir">the directory relative the executable where the resources are to be copied</param>
        /// <param name="prefix">the partial path from which the resource could load the library</param>
        /// <param name="minLength">the minimum length of the file to be copied</param>
        public static int CopyFromArchive(String zipFilename, String targetDir, String prefix, int minLength)
        {
            return CopyFromArchive(zipFilename, targetDir, new String[] { prefix }, minLength, false);
        }

        /// <summary>
        /// Copy the resources that resides at the given path (multiple paths can be used for a given library)
        /// from a given Zip-archive. The location where the file will be copied is the same as the current
        /// directory, i.e. the place where the executing module resides.
        /// This function can be used to fetch runtime libraries from a jar instead of having them stored
        /// externally in the filesystem.
        ///
        /// If the executing application is already inside a jar, there's no need to use this function.
        /// Actually - that will mess things up quite heavily ...
        /// </summary>
        /// <param name="zipFilename">the zip-file that stores the library</param>
        /// <param name="targetDir">the directory relative the executable where the resources are to be copied</param>
        /// <param name="prefix">the partial path from which the resource could load the library</param>
        /// <param name="minLength">the minimum length of the file to be copied</param>
        /// <param name="forceReplace">make sure we replace the files even if the archive hasn't changed</param>
        public static int CopyFromArchive(String zipFilename, String targetDir, String prefix, int minLength, bool forceReplace)
        {
            return CopyFromArchive(zipFilename, targetDir, new String[] { prefix }, minLength, forceReplace);
        }

        /// <summary>
        /// Copy the resources that resides at the given path (multiple paths can be used for a given library)
        /// from a given Zip-archive. The location where the file will be copied is the same as the current
        /// directory, i.e. the place where the executing module resides.
        /// This function can be used to fetch runtime libraries from a jar instead of having them stored
        /// externally in the filesystem.
        ///
        /// If the executing application is already inside a jar, there's no need to use this function.
        /// Actually - that will mess things up quite heavily ...
        /// </summary>
        /// <param name="zipFilename">the zip-file that stores the library</param>
        /// <param name="targetDir">the directory relative the executable where the resources are to be copied</param>
        /// <param name="prefixes">the partial paths from which the resource could load the library</param>
        /// <param name="minLength">the minimum length of the file to be copied</param>
        public static int CopyFromArchive(String zipFilename, String targetDir, String[] prefixes, int minLength)
        {
            return CopyFromArchive(zipFilename, targetDir, prefixes, minLength, false);
        }

        /// <summary>
        /// Copy the resources that resides at the given path (multiple paths can be used for a given library)
        /// from a given Zip-archive. The location where the file will be copied is the same as the current
        /// directory, i.e. the place where the executing module resides.
        /// This function can be used to fetch runtime libraries from a jar instead of having them stored
        /// externally in the filesystem.
        ///
        /// If the executing application is already inside a jar, there's no need to use this function.
        /// Actually - that will mess things up quite heavily ...
        /// </summary>
        /// <param name="zipFilename">the zip-file that stores the library</param>
        /// <param name="targetDir">the directory relative the executable where the resources are to be copied</param>
        /// <param name="prefixes">the partial paths from which the resource could load the library</param>
        /// <param name="minLength">the minimum length of the file to be copied</param>
        /// <param name="forceReplace">make sure we replace the files even if the archive hasn't changed</param>
        public static int CopyFromArchive(String zipFilename, String targetDir, String[] prefixes, int minLength, bool forceReplace)
        {
            // The key used in the unpacked set is the archive path as given, before any temporary
            // copy replaces zipFilename.
            String root = zipFilename + "/";

            if (!File.Exists(zipFilename)) {
                return ResourceUnpacker.ARCHIVE_DOES_NOT_EXIST;
            }

            // Store a copy of the old current directory in case this is relative
            String dir = Directory.GetCurrentDirectory();
            // File.Exists is false for an existing directory, so CreateDirectory always runs. It
            // does nothing if the directory already exists.
            if (!File.Exists(targetDir)) {
                Directory.CreateDirectory(targetDir);
            }

            // store timestamps for the files to avoid extraction several times
            string timestampFile = Path.GetFullPath(targetDir) + "/.timestamp";
            String timestamp = null;
            HashSet<String> cachedPrefixes = new HashSet<string>();

            // the prefixes we want to extract, omitting ones extracted at an
            // earlier stage.
            HashSet<String> prefixesSelected = new HashSet<string>();

            // First, read the timestamp from an existing timestamp file
            if (File.Exists(timestampFile)) {
                // An unreadable timestamp file is treated like a missing one, which leaves the
                // cache stale.
                try {
                    String[] lines = File.ReadAllLines(timestampFile);
                    if (lines.Length > 0) {
                        // The first line is the timestamp for the archive.  The timestamp
                        // is used to populate the cache if present.  The timestamp also tells
                        // us if the cache is stale.
                        timestamp = lines[0];
                        for (int i = 1; i < lines.Length; i++) {
                            cachedPrefixes.Add(lines[i]);
                        }
                    }
                } catch (IOException) {}
            }

            // If the cache is stale, remove the list of cached prefixes
            DateTime currentArchiveTimestamp = File.GetLastWriteTime(zipFilename);
            bool freshCache = false;
            DateTime cacheDate;
            // A null or unparsable timestamp makes TryParse fail, so freshCache stays false. Times
            // within one second of each other count as equal, because the "s" format written below
            // drops fractions of a second.
            if (DateTime.TryParse(timestamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out cacheDate)) {
                freshCache = Math.Abs(currentArchiveTimestamp.Ticks - cacheDate.Ticks) < TimeSpan.TicksPerSecond;
            }

            if (!freshCache) {
                cachedPrefixes.Clear();
            }

            foreach (String prefix in prefixes) {
                // A prefix is extracted when a replace is forced, when it is not cached, or when
                // the whole cache is stale.
                if (forceReplace || !cachedPrefixes.Contains(prefix) || !freshCache) {
                    prefixesSelected.Add(prefix);
                }
            }

            // When every prefix is already cached for this archive version, nothing is touched and
            // 0 is returned.
            if (prefixesSelected.Count == 0)
                return 0;

            // Entries are extracted by bare name into the current directory, so this has to point
            // at targetDir. The finally block below restores it.
            String zipFullPath = Path.GetFullPath(zipFilename);
            Directory.SetCurrentDirectory(targetDir);

            try {
                bool isAscii = true;
                foreach (var c in zipFilename) {
                    // Any control character or character above 127 counts as non-ASCII and
                    // triggers the temporary copy.
                    if (c < 32 || c > 127) {
                        isAscii = false;
                        break;
                    }
                }
                string ntfzipFilename = null;
                if (!isAscii) {
                    //Temporarily copy the archive since ZipFile doesn't work with non-ascii names
                    ntfzipFilename = new FileInfo(zipFilename).Name;
                    // The copy goes into the current directory, which is now targetDir, and keeps
                    // the original file name.
                    File.Copy(zipFullPath, ntfzipFilename, true /* overwrite */);
                    zipFilename = ntfzipFilename;
                } else {
                    zipFilename = zipFullPath;
                }

                // Always update the timestamp in case the first file
                // encountered in the archive was a file that is cached.
                if (!freshCache) {
                    // A stale cache starts a new timestamp file. cachedPrefixes was cleared above,
                    // so only the timestamp line is written here.
                    try {
                        File.WriteAllLines(timestampFile, new String[] {currentArchiveTimestamp.ToString("s", CultureInfo.InvariantCulture)});
                        foreach (String prefix in cachedPrefixes) {
                            File.AppendAllLines(timestampFile, new String[] {prefix});
                        }
                    } catch (IOException) {}
                }

                int ret = 0;
                foreach (String prefix in prefixesSelected) {
                    // ret holds only the result of the last prefix. An earlier failure is not
                    // reflected in the return value.
                    ret = CopyFromArchive(zipFilename, prefix, minLength);
                    // Only a successful extraction appends the prefix, so a failed one is retried
                    // on the next call.
                    if (ret == 0) {
                        // The following code is used by FlPluginService.getResourceEntries
                        // to reduce the amount of copying when starting the app.
                        // Please check that function if this code changes.
                        unpacked.Add(root + prefix);
                        try {
                            File.AppendAllLines(timestampFile, new String[] {prefix});
                        } catch (IOException) {
                        }
                    }
                }

                if (ntfzipFilename != null) {
                    //Remove temporary copy of archive
                    var fi = new FileInfo(ntfzipFilename);
                    // The read-only flag is cleared first because File.Delete fails on a read-only
                    // file.
                    fi.IsReadOnly = false;
                    File.Delete(ntfzipFilename);
                }

                return ret;
            }
            finally {
                // Restore old working directory since we need to read more!
                Directory.SetCurrentDirectory(dir);
            }
        }

        /// <summary>
        /// Switches the working directory to the archive's folder and opens the archive by bare
        /// name. The directory is not restored if an exception escapes.
        /// </summary>
        public static bool IsInArchive(String zipFilename, String filename)
        {
            if (!File.Exists(zipFilename)) {
                return false;
            }

            // Store a copy of the old current directory in case this is relative
            FileInfo infile = new FileInfo(zipFilename);
            DirectoryInfo indir = infile.Directory;
            String dir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(indir.ToString());

            bool result = IsInArchive2(infile.Name, filename) != 0;

            Directory.SetCurrentDirectory(dir);

            return result;
        }

        /// <summary>
        /// Copy an archive item from a certain Zip-archive.
        /// Note that the prefix will be stripped away.
        /// </summary>
        /// <param name="zipFilename">the zip file name</param>
        /// <param name="prefix">in which the archive entry will be stored</param>
        /// <param name="minLength">the minimum length of the file to be copied</param>
        static int CopyFromArchive(String zipFilename, String prefix, int minLength)
        {
            // Any exception, including a rethrown IOException, is swallowed and reported as -1.
            int rc = -1;
            try {
                using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(zipFilename)) {
                    // Directory entries and entries shorter than minLength are skipped. The prefix
                    // test is case-sensitive.
                    foreach (ZipArchiveEntry entry in archive.Entries.Where(e => e.Length >= minLength && e.FullName.StartsWith(prefix) && !e.FullName.EndsWith("/"))) {
                        try {
                            // entry.Name has no directory part, so the folder structure is
                            // flattened. Two entries with the same name overwrite each other, and
                            // the last one wins.
                            entry.ExtractToFile(entry.Name, true /* overwrite */);
                        } catch(IOException ex) {
                            // When overwriting fails but a file with that name already exists, the
                            // existing file is kept and extraction goes on.
                            if(File.Exists(entry.Name)) {
                                // Shamelessly ignore file overwriting failures.
                                // This made the server crash previously.
                                // No idea how to reproduce the original issue either though.
                                Trace.WriteLine(string.Format("File: {0} cannot be overwritten.", entry.Name));
                            } else {
                                throw ex;
                            }
                        }
                    }
                }
                rc = 0;
            } catch (Exception) {
            }
            return rc;

        }

        /// <summary>
        /// Create an archive within Java containing the specified files
        /// </summary>
        /// <param name="zipFilename">the zip filename</param>
        /// <param name="nFiles">the number of files in the object arrays</param>
        /// <param name="files">the file names to store</param>
        /// <param name="paths">the paths in zip file</param>
        public static int CreateArchive(String zipFilename, int nFiles, String[] files, String[] paths)
        {
            // Files that do not exist are skipped. Once nFiles files have been stored the loop
            // stops, so nFiles of 0 still stores the first file found. paths must be at least as
            // long as files.
            int rc = -1;
            try {
                // ZipArchiveMode.Create fails if zipFilename already exists, and then -1 is
                // returned.
                using(ZipArchive archive = System.IO.Compression.ZipFile.Open(zipFilename, ZipArchiveMode.Create)) {
                    int fileCounter = 0;
                    for (int i = 0; i < files.Length; i++) {
                        if(File.Exists(files[i])) {
                            archive.CreateEntryFromFile(files[i], paths[i]);
                            fileCounter++;
                        }
                        if(fileCounter >= nFiles)
                            break;
                    }
                }
                rc = 0;
            } catch (Exception) {
            }
            return rc;
        }

        /// <summary>
        /// Test if the given file is in the archive.
        /// </summary>
        /// <param name="zipFilename">the zip filename</param>
        /// <param name="filename">the filename</param>
        public static int IsInArchive2(String zipFilename, String filename)
        {
            // Returns 1 if an entry with exactly this full name exists. A missing or unreadable
            // archive returns 0.
            int rc = 0;
            try {
                using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(zipFilename)) {
                    ZipArchiveEntry entry = archive.GetEntry(filename);
                    if (entry != null) {
                        rc = 1;
                    }
                }
            } catch (Exception) {
            }
            return rc;
        }
    }
}
