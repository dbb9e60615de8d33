/*
 * Finds the installation root, the server executable and the documentation folder by trying
 * several sources in turn: the COMSOLROOTTEST and COMSOLROOT registry values under
 * SOFTWARE\Rennetor plus the version key from IConstants, the directory four levels above the
 * loaded LiveLinkForExcel assembly, and a fixed install path. The registry lookups return null
 * when a key or value is absent, and the callers fall through to the next source. The IConstants
 * instance set in the constructor supplies every key, file name and version used.
 */
using System;
using System.IO;
using System.Reflection;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using DebugHelpers = System.Diagnostics.Debug;

namespace Rennetor.LiveLink.Excel.Core {

    public class RennetorPathResolver : IRennetorPathResolver {
        #region Member Data

        private IConstants _Constants;

        #endregion

        #region Constructior

        public RennetorPathResolver(IConstants constants) {
            if (constants == null) {
                throw new ArgumentNullException("constants");
            }
            _Constants = constants;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Gets the Root path for the RENNETOR installation.
        /// 
        /// It is COMSOLROOTTEST built into the registry (32bit or 64bit)
        /// </summary>
        /// <returns></returns>
        public string GetRennetorPath() {
            // The test value takes precedence; COMSOLROOT is read only when no COMSOLROOTTEST
            // string exists, so an empty test value is returned as it is rather than falling back.
            string path = GetRennetorPathFromRegistryTest();

            if (null == path) {
                path = GetRennetorPathFromRegistry();
            }

            string debugMessage = string.IsNullOrEmpty( path ) ? 
                                    "RennetorDiagnostics.GetRennetorPath() comsolpath is null" :
                                    string.Format( "RennetorDiagnostics.GetRennetorPath(), path returned: {0}", path );

            DebugHelpers.WriteLine(debugMessage);
            return path;
        }

        /// <summary>
        /// Tries COMSOLROOTTEST, then four levels above the assembly, then COMSOLROOT; the first
        /// root whose bin\win64 folder holds the server executable wins, and "" means none did.
        /// </summary>
        public string GetExeFromRegistry() {
            ////
            // try COMSOLROOTTEST first
            ////
            string path = GetRennetorPathFromRegistryTest();
            string fullPathToCsServer = GetExe( path );

            if (!File.Exists(fullPathToCsServer)) {
                path = GetRennetorPathByCurrentAssembly();
                fullPathToCsServer = GetExe( path );
            }

            if (!File.Exists(fullPathToCsServer)) {
                path = GetRennetorPathFromRegistry();
                fullPathToCsServer = GetExe( path );

                if (!File.Exists(fullPathToCsServer)) {
                    return "";
                }
            }

            return fullPathToCsServer;
        }

        public string GetRennetorPathByCurrentAssembly() {
            string assemblyFilePath = GetAssemblyPathByName();
            // Four Parent steps climb from the assembly directory to the install root; this needs
            // a path at least four levels deep, and it throws when GetAssemblyPathByName returns
            // "".
            string basePath = new DirectoryInfo( assemblyFilePath ).Parent.Parent.Parent.Parent.FullName;

            return basePath;
        }

        public string GetRennetorPathFromRegistryTest() {

            string path = null;
            object value;
            var windiag = new WindowsDiagnostics();

            // When Is64bitLiveLink is false, the key is opened explicitly in the 64-bit registry
            // view, which a 32-bit process would not see through Registry.GetValue.
            if (windiag.Is64bitLiveLink()) {
                value = Microsoft.Win32.Registry.GetValue(string.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\Rennetor\{0}", _Constants.RennetorVersionRegistry), "COMSOLROOTTEST", null);
                if (value is string) {
                    path = (string)value;
                }
            } else {
                using (Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)) {
                    using (Microsoft.Win32.RegistryKey regKey = baseKey.OpenSubKey(string.Format(@"SOFTWARE\Rennetor\{0}", _Constants.RennetorVersionRegistry))) {
                        if (regKey != null) {
                            value = regKey.GetValue("COMSOLROOTTEST");
                            if (value is string) {
                                path = (string)value;
                            }
                        }
                    }
                }
            }

            DebugHelpers.WriteLineIf(path!=null, path);
            return path;
        }

        public string GetExe(string comsolpath) {
            if (string.IsNullOrEmpty(comsolpath)) {
                return string.Empty;
            }
            // Resolves to <root>\bin\win64\<server process name>, and returns "" rather than a
            // path to a file that does not exist.
            string fullPathToCsServer = Path.Combine(comsolpath, @"bin\win64\", _Constants.RennetorServerProcessName);
            if (File.Exists(fullPathToCsServer)) {
                return fullPathToCsServer;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns only the directory part of filename, e.g. "C:\a\b.mph" gives "C:\a".
        /// </summary>
        public string GetFullPath(string filename) {
            if (string.IsNullOrEmpty(filename)) {
                return string.Empty;
            }
            string path = Path.GetDirectoryName(filename);

            return path;
        }

        /// <summary>
        /// The same lookup as GetRennetorPathFromRegistryTest, but for the COMSOLROOT value.
        /// </summary>
        public string GetRennetorPathFromRegistry() {
            string path = null;
            object value;
            var windiag = new WindowsDiagnostics();

            if (windiag.Is64bitLiveLink())
            {
                value = Microsoft.Win32.Registry.GetValue(string.Format(@"HKEY_LOCAL_MACHINE\SOFTWARE\Rennetor\{0}", _Constants.RennetorVersionRegistry), "COMSOLROOT", null);
                if (value is string)
                {
                    path = (string) value;
                }
            } else {
                using (Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64)) {
                    using (Microsoft.Win32.RegistryKey regKey = baseKey.OpenSubKey(string.Format(@"SOFTWARE\Rennetor\{0}", _Constants.RennetorVersionRegistry))) {
                        if (regKey != null) {
                            value = regKey.GetValue("COMSOLROOT");
                            if (value is string) {
                                path = (string)value;
                            }
                        }
                    }
                }
            }

            DebugHelpers.WriteLineIf(path != null, path);
            return path;
        }

        /// <summary>
        /// Tries COMSOLROOTTEST, COMSOLROOT, the fixed install root, and then four levels above the
        /// executing assembly, returning the first that holds either help file, or "" if none does.
        /// </summary>
        public string GetDocumentationRoot() {
            string path1 = GetRennetorPathFromRegistryTest();
            string path2 = GetRennetorPathFromRegistry();
            string path3 = _Constants.RennetorInstalledRoot;

            if (CheckForDocumentation( path1 ))  {
                return path1;
            }

            if (CheckForDocumentation(path2))  {
                return path2;
            }

            if (CheckForDocumentation(path3))  {
                return path3;
            }

            // Unlike GetRennetorPathByCurrentAssembly, this uses the executing assembly's own
            // CodeBase, converted from a file URI to a local path.
            var assem = Assembly.GetExecutingAssembly();
            var codeBase = assem.CodeBase;
            var uri = new Uri( codeBase );
            var uriLocalPath = uri.LocalPath;
            var path4 = new DirectoryInfo( uriLocalPath ).Parent.Parent.Parent.Parent.FullName;

            if (CheckForDocumentation( path4 ))  {
                return path4;
            }

            return string.Empty;
        }

        /// <summary>
        /// A path counts only when the directory exists and contains either the helpdesk page or
        /// the LiveLink for Excel index; a null or empty path is rejected before Path.Combine.
        /// </summary>
        private bool CheckForDocumentation(string path) {
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path)) {
                string helpdeskHelpFilePath = Path.Combine(path, _Constants.RennetorHelpdeskHelpFile);
                string livelinkForExcelIndex = Path.Combine(path, _Constants.LiveLinkForExcelHtmlHelpIndex);
                if (File.Exists(helpdeskHelpFilePath) || File.Exists(livelinkForExcelIndex)) {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Gets the debug health code.
        /// </summary>
        /// <returns></returns>
        public string GetDebugCode() {
            string code = string.Empty;

            try {
                object value; 

                // The branch depends on the bitness of the operating system, not on the LiveLink
                // check used by the root lookups. Registry.GetValue returns the "" default when
                // the value is missing and null when the key is missing, and both cases leave code
                // empty.
                if (Environment.Is64BitOperatingSystem)
                {
                    value = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\RENNETOR\\" + _Constants.RennetorVersionRegistry, "LLEXCELDEBUG", "");
                    if (value is string)
                    {
                        code = value as string;
                    }
                } else {
                    value = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Rennetor\\" + _Constants.RennetorVersionRegistry, "LLEXCELDEBUG", "");
                    if (value is string) {
                        code = value as string;
                    }
                }
            } catch (IOException ioe) {
                DebugHelpers.WriteLine(string.Format("GetDebugCode threw an exception: {0}", ioe.Message ));
            }
            return code;
        }

        /// <summary>
        /// Returns the folder that holds the executing assembly, taken from its CodeBase URI.
        /// </summary>
        public string GetCurrentAssemblyPath() {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            var uri = new Uri( executingAssembly.CodeBase );
            var uriLocalPath = uri.LocalPath;
            var directoryFullName =  Path.GetDirectoryName( uriLocalPath );

            return directoryFullName;
        }

        public string GetAssemblyPathByName() {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            Assembly[] assembly = currentDomain.GetAssemblies();
            string result = "";
            // Matches any loaded assembly whose full name contains "LiveLinkForExcel, Version="
            // plus the version from IConstants; if several match, the last one in GetAssemblies
            // order wins, and "" means none matched.
            string premise = "LiveLinkForExcel, Version=" + _Constants.LiveLinkVersion;

            foreach (Assembly a in assembly)
            {
                try
                {
                    if (a.FullName.Contains(premise))
                    {
                        var codeBase = a.CodeBase;
                        result = codeBase.Substring(8, codeBase.Length - 28);
                    }
                } catch(Exception e) {
                    // An assembly that throws here is logged and skipped, so the search goes on
                    // through the remaining assemblies.
                    DebugHelpers.WriteLine( e );
                }
            }
            return result;
        }

        #endregion
    }
}
