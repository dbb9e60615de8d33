/*
 * Describes one x-file test and works out the file-system locations it reads from and writes to.
 * The constructor splits the x-file path to find a product tag, namespace, output subdirectory,
 * product directory and category directory, and the later lookups build on those values.
 * SetExtFilePath builds the external-file search path lazily from the test category, test type and
 * app flag, and ResolveStartFilePath searches that path for the start model. In dual app mode,
 * Repeat changes the search path, start file and dualModeCounter together, so a caller looping on
 * Repeat gets one distribution run and then one library run. The doc XML directory, search path
 * and error count are cached after first use.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using Util;
using Rennetor;
using Rennetor.CommunicationUtil;
using RallaVik;

namespace IxteTia.XFiles
{
    public class XInfo
    {
        //test categories need lowcase 
        public enum XTestCategory       // the is the type of XFile. Where the parsed file is placed depends on the type.
        {
            GUI,    //temporary category, not a directory
            APPBACKCOMP,
            APPLICATIONS,
            COMMONMODELS,
            MODELS,
            MODELSBACKCOMP,
            LIBRARYAPP,
            LIBRARYMODEL
        };

        //test types need lowcase 
        public enum LibraryTestType  // type and type only determine where the xfile is placed, it is merely a calssification tools
        {
            NONE,
            CHECKDESCRIPTION,
            CHECKDOCXML,
            CHECKMODELJAVA,
            CHECKPROBLEMS,
            COMPARE,
            CUSTOM,
            JAVAHISTORY,
            JAVARESETHISTORY,
            NODESELECT,
            REPORTDOCX,
            REPORTHTML,
            RESOLVE,
            SAVEAPPXMLX,
            SNAPSHOT,
            VERSIONCOMPILEDJAVA
        }

        public enum MphFileVersion
        {
            NONE,
            RENNETOR40,
            RENNETOR40a,
            RENNETOR41,
            RENNETOR42,
            RENNETOR42a,
            RENNETOR43,
            RENNETOR43a,
            RENNETOR43b,
            RENNETOR44,
            RENNETOR50,
            RENNETOR51,
            RENNETOR52,
            RENNETOR52a,
            RENNETOR53,
            DAILY
        }

        public enum XLaunchMode
        {
            NONE,   // run tests on existing server, typically only used for the caller, so no need to worry about this
            OPEN,   // open existing models in the desktop user interface
            RUN,    // run a model using the desktop user interface
            TESTRUN // run automated tests of single models or many model
        }

        /// <summary>
        /// DISTR points the search path at the distribution applications tree and TEST points it at
        /// the application library directory. DUAL uses the distribution tree first and the library
        /// directory on the repeat run.
        /// </summary>
        private enum AppTestMode
        {
            DISTR, TEST, DUAL
        }

        private XLaunchMode launchMode;
        private XTestCategory testCategory;
        private LibraryTestType testType;
        private MphFileVersion version;
        /// <summary>
        /// Stays 0 until SetExtFilePath picks DUAL, which sets it to 1, and Repeat decrements it,
        /// so it counts pending repeat runs.
        /// </summary>
        private int dualModeCounter;
        /// <summary>
        /// A list of directories joined by Path.PathSeparator. It is null until GetExtFilePath
        /// first builds it, and Repeat rebuilds it.
        /// </summary>
        private String extFilePath;
        private ITestErrorCounter testErrorCounter;
        /// <summary>
        /// Cached result of getDocXMLOutputDirectory; once set, later changes to OutputSubdirectory
        /// or to properties do not alter it.
        /// </summary>
        private String docXMLOutputDirectory;
        /// <summary>
        /// Platform separator used wherever paths are built by string concatenation instead of
        /// Path.Combine.
        /// </summary>
        private static char fs = Path.DirectorySeparatorChar;

        // This is the main directory from which tests are executed, usually the directory where the model is
        // but can also be the main plugins directory
        public String DirectoryPath
        {
            get;
            set;
        }
        
        // The name of the file that is being tested.        
        public String Name
        {
            get;
            private set;
        }

        // part of name space used when tagging outputs
        public String NameSpace
        {
            get;
            set;
        }
        
        // The library tag, for example 'mems' for modules/Rennetor/MEMS_Module/
        public String ProductTag
        {
            get;
            set;
        }

        /// The product directory, for example "Acoustics_Module", empty string if not set.
        public String ProductDirectory
        {
            get;
            set;
        }

        /// The category directory, for example "Thermo-Acoustics", empty string if not set.        
        public String CategoryDirectory
        {
            get;
            set;
        }

        /// Output type is store in the pathes for extra categorisation
        public bool SaveOutput
        {
            get;
            set;
        }

        // model outputs; checkdocxml, figures, MPH-files, versionedmodels
        public String OutputSubdirectory
        {
            get;
            set;
        }

        /// -1 is used for unset.
        private int errorCount = -1;

        /// Set to true once the model thumbnail has been saved.
        public bool IsModelThumbnailSaved
        {
            get;
            set;
        }
        
        public bool IsGuiTest
        {
            get;
            set;
        }
        
        /// Test class for the x-file. Empty string if there is no source class. Set by 'TestRunner.prepareXInfo(XFile)'.        
        /// <see cref="XFiles.XFile.getTestClass()"/>
        /// @see MFileCop#getTestClass(String, String)        
        public String TestClass
        {
            get;
            set;
        }
        
        /// Optional name of model in installation; cannot be used to test the builder.

        public String StartFile
        {
            get;
            set;
        }
        
        /// Full path to the start model file. This path does not have to exist.
        public String StartFilePath
        {
            get;
            set;
        }

        /// Optional name of the reference model file.        
        public String ReferenceFile
        {
            get;
            set;
        }        

        private String ReferenceFilePath { get; set; }
        
        /// Launch mode used when running the x-file.
        public XInfo.XLaunchMode LaunchMode
        {
            get
            {
                return launchMode;
            }
            set
            {
                launchMode = value;
            }
        }

        /// True if this is an application, false otherwise.
        public bool IsApp
        {
            get;
            set;
        }
        
        /// True to reset the GUI session, for example, close all models; only set by 'TestRunner'.
        public bool Reset
        {
            get;
            set;
        }

        /// Test category of the x-file. Set in x-file by XMLPlayer
        public XInfo.XTestCategory TestCategory
        {
            get
            {
                return testCategory;
            }
            set
            {
                testCategory = value;
            }
        }

        /// Library test type of the x-file.
        public XInfo.LibraryTestType TestType
        {
            get
            {
                return testType;
            }
            set
            {
                testType = value;
            }
        }

        public XInfo.MphFileVersion Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        public bool IsModelTest
        {
            get;
            set;
        }

        public String SolutionInfo
        {
            get;
            set;
        }
        
        public String Cpu
        {
            get;
            set;
        }

        /// <summary>
        /// The name may be a bare file name or a full path. Only a rooted path sets DirectoryPath.
        /// Only a name with at least one separator sets OutputSubdirectory, ProductDirectory and
        /// CategoryDirectory; otherwise they stay null.
        /// </summary>
        public XInfo(String name)
        {
            if (Path.IsPathRooted(name))
            {
                DirectoryPath = Path.GetDirectoryName(name);
            }
            Name = Path.GetFileNameWithoutExtension(name);
            // Splits only on the platform separator, so a path written with the alternate
            // separator gives a single segment.
            String[] path = name.Split(Path.DirectorySeparatorChar);
            int index = path.Length - 1;
            ProductTag = "";
            NameSpace = "";
            if (index > 0)
            {
                // Walks the parent segments from the nearest one upward, down to and including the
                // first segment, and stops at the first segment that yields a product tag.
                int i = index;
                while (i > 0 && ProductTag.Length == 0)
                {
                    i--;
                    // The segment is already lower-cased here, so the "coded" suffix is matched
                    // in lower case below.
                    String tag = path[i].ToLowerInvariant().Replace(".models", "");
                    // Example: if 'acdc' is a product tag, segment 'ACDC.models' becomes 'acdc'
                    // and sets both ProductTag and NameSpace to 'acdc'. Segment 'acdccoded.models'
                    // fails this test, then matches below with ProductTag 'acdc' and NameSpace
                    // 'acdccoded'. Replace removes every occurrence of the text, not only a
                    // suffix.
                    if (SystemUtil.IsProductTag(tag))
                    {
                        ProductTag = tag;
                        NameSpace = ProductTag;
                    }
                    else if (SystemUtil.IsProductTag(tag.Replace("coded", "")))
                    {
                        ProductTag = tag.Replace("coded", "");
                        NameSpace = tag;
                    }
                }
                // A namespace gives a dotted subdirectory, e.g. 'acdccoded' gives
                // 'models.acdccoded'.
                OutputSubdirectory = "".Equals(NameSpace) ? "" : "models." + NameSpace;
                ProductDirectory = SystemUtil.GetModelLibraryDirectory(ProductTag);
                // The category lookup scans the applications tree on disk, so constructing an
                // XInfo from a path touches the file system.
                CategoryDirectory = GetCategory(Name, ProductDirectory, LibraryManager.APP_CATALOG);
            }
            Reset = true;
            IsApp = false;
            IsModelThumbnailSaved = false;
            SaveOutput = false;
            IsGuiTest = false;
        }

        /// <summary>
        /// Finds which category folder holds a model with the same base name as filename, searching
        /// every subfolder of applicationsRoot/productDir for .mph files. The first match outside
        /// appCatalog returns its parent folder name at once. Matches found only inside appCatalog
        /// return appCatalog minus its first character. No match, an empty productDir, or a missing
        /// root or product folder all return empty.
        /// </summary>
        public static String GetCategory(String filename, String productDir, String appCatalog)
        {
            if (productDir == "")
            {
                return "";
            }
            String applicationsRoot = getApplicationsRoot();
            if (applicationsRoot == "")
            {
                return "";
            }
            filename = Path.GetFileNameWithoutExtension(filename);
            String startDir = Path.Combine(applicationsRoot, productDir);
            if (!Directory.Exists(startDir))
            {
                return "";
            }
            Boolean isApp = false;
            foreach (String path in Directory.EnumerateFiles(startDir, "*.mph", SearchOption.AllDirectories))
            {
                if (Path.GetFileNameWithoutExtension(path) == filename)
                {
                    // An app-catalog hit does not stop the scan, so a same-named model in another
                    // folder still wins.
                    if (path.Contains(appCatalog))
                    {
                        isApp = true ;
                    }
                    else
                    {
                        return Directory.GetParent(path).Name;
                    }
                }
            }
            return isApp ? appCatalog.Substring(1) : "";
        }
    
        /// <summary>
        /// Plain concatenation: with an empty CategoryDirectory the result ends in a separator, and
        /// with no applications root found it starts with one. SetExtFilePath tests the end of this
        /// string against the app catalog.
        /// </summary>
        public String getApplicationLibraryDirectory()
        {
            return getApplicationsRoot() + fs + ProductDirectory + fs + CategoryDirectory;
        }

        /// <summary>
        /// Joins the output root for outputType, then NameSpace, then the x-file name without
        /// extension; nothing is created on disk.
        /// </summary>
        internal String getMphOutputFilePath(string outputType)
        {
            return SystemUtil.GetOutputRootDir(outputType) + fs + NameSpace + fs + Name;
        }

        /// <summary>
        /// Same layout as getMphOutputFilePath, with the output type fixed to 'modeljava'.
        /// </summary>
        internal String getModelJavaOutputFilePath()
        {
            return SystemUtil.GetOutputRootDir("modeljava") + fs + NameSpace + fs + Name;
        }

        internal string getDocXMLOutputDirectory()
        {
            if (docXMLOutputDirectory == null)
            {
                StringBuilder sb = new StringBuilder();

                // Only the value 'false', in any case, switches to the temp directory; a missing
                // property or any other value keeps the artifacts root.
                bool shouldOutputToArtifacts = !SystemUtil.GetProperty("cs.tsavedocxml", "true").ToLowerInvariant().Equals("false");
                if (shouldOutputToArtifacts)
                {
                    sb.Append(SystemUtil.GetOutputRootDir("docxml"));
                }
                else
                {
                    // The main reason is for nightly and weekly testing when rebaselining.  It is much
                    // easier to get the files via a copy job than to have differing directory structures
                    // between daily, nightly, and weekly versions of the artifacts.  This is eased given
                    // other issues that happen with nightly and weekly testing.
                    sb.Append(SystemUtil.GetTempDir()).Append(fs).Append("docxml");
                    String locale = FlLocale.getLocale();
                    // Adds a locale folder for non-US locales unless the path built so far already
                    // contains one.
                    if (locale != "en_US" && !sb.ToString().Contains(fs + locale))
                    {
                        sb.Append(fs).Append(locale);
                    }
                }

                // Example: temp 'T', locale 'de_DE' and subdirectory 'models.acdc' give
                // T/docxml/de_DE/models.acdc.
                if (!String.IsNullOrEmpty(OutputSubdirectory))
                {
                    sb.Append(fs).Append(OutputSubdirectory);
                }
             
                docXMLOutputDirectory = sb.ToString();

            }
            return docXMLOutputDirectory;
        }

        /// <summary>
        /// Returns an existing reference model path or throws CsException. The result is not
        /// cached, so each call searches again.
        /// </summary>
        public String GetReferenceFilePath()
        {
            if (ReferenceFilePath!=null && File.Exists(ReferenceFilePath))
            {
                return ReferenceFilePath;
            }
            String path = "";
            String referenceFilename = GetReferenceFilename();
            List<String> dirsLookedIn = new List<String>();
            String startDir;
            // An app is recognised when the app catalog name ends with the category folder. Apps
            // skip the library-category folder and are looked up only in the test models
            // directory.
            bool isApp = CategoryDirectory != "" && LibraryManager.APP_CATALOG.EndsWith(CategoryDirectory);
            // The property overrides the root. If the root does not exist, no directory is
            // searched and the exception carries no search-directory list.
            String modelRoot = SystemUtil.GetProperty("cs.tmodelscompareroot", SystemUtil.GetTApplicationsRoot());
            if (modelRoot != null && Directory.Exists(modelRoot))
            {
                if (!isApp)
                {
                    startDir = Path.Combine(modelRoot, ProductDirectory, CategoryDirectory);
                    path = Path.Combine(startDir, referenceFilename);
                    if (File.Exists(path))
                    {
                        return path;
                    }
                    dirsLookedIn.Add(startDir);
                }
                // Second place searched, for apps and non-apps alike; see GetTestModelsDir for how
                // it is derived from the root.
                startDir = GetTestModelsDir(modelRoot);
                path = Path.Combine(startDir, referenceFilename);
                if (File.Exists(path))
                {
                    return path;
                }
                dirsLookedIn.Add(startDir);
            }
            CsException ex = new CsException("Failed to find reference file '" + referenceFilename + "'.");
            if (dirsLookedIn.Count > 0)
            {
                ex.AddParameterPair("#Search directories", string.Join(", ", dirsLookedIn.ToArray()));
            }
            throw ex;
        }
        
        /// <summary>
        /// Precedence is ReferenceFile, then StartFile, then the file name of StartFilePath, then
        /// Name. Only the StartFilePath branch returns without the extension check. The others get
        /// '.mph' when they have no extension, so Name 'busbar' gives 'busbar.mph' while StartFile
        /// 'a.mphbin' is kept.
        /// </summary>
        public String GetReferenceFilename()
        {
            String startFile;
            if (ReferenceFile != null)
            {
                startFile = ReferenceFile;
            }
            else
            {
                if (StartFile != null)
                {
                    startFile = StartFile;
                }
                else
                {
                    if (StartFilePath != null)
                    {
                        return Path.GetFileName(StartFilePath);
                    }
                    else
                    {
                        startFile = Name;
                    }
                }
            }
            if (Path.GetExtension(startFile).Length == 0)
            {
                startFile += ".mph";
            }
            return startFile;    
        }

        /// <summary>
        /// Builds the search path on the first call only. If SetExtFilePath leaves it null, the
        /// build is tried again on the next call.
        /// </summary>
        public String GetExtFilePath()
        {
            if (extFilePath == null)
            {
                SetExtFilePath();
            }
            return extFilePath;
        }

        /// <summary>
        /// Branches are tried in order: category LIBRARYAPP or APPBACKCOMP wins over test type,
        /// test type wins over IsApp, and IsApp wins over the product-directory checks. Results
        /// with several entries are joined with Path.PathSeparator, and their order sets which
        /// directory is searched first.
        /// </summary>
        private void SetExtFilePath()
        {
            String modifiedProductDir = GetTestModelsDir(SystemUtil.GetTApplicationsRoot());
            String appLibraryDir = getApplicationLibraryDirectory();
            // Catalog detection is a suffix test on the concatenated library path string.
            bool isAppsCatalog = appLibraryDir.EndsWith(LibraryManager.APP_CATALOG);
            if (TestCategory == XTestCategory.LIBRARYAPP)
            {
                switch (GetTestMode())
                {
                    case AppTestMode.DISTR:
                        extFilePath = GetDistrApplicationsRoot();
                        break;
                    case AppTestMode.TEST:
                        extFilePath = appLibraryDir;
                        break;
                    case AppTestMode.DUAL:
                        // The first DUAL build uses the distribution tree and arms one repeat. The
                        // rebuild from Repeat finds the counter at 1 and switches to the library
                        // directory.
                        if (dualModeCounter == 0)
                        {
                            extFilePath = GetDistrApplicationsRoot();
                            dualModeCounter = 1;
                        }
                        else
                        {
                            extFilePath = appLibraryDir;
                        }
                        break;          
                    default:
                        break;
                }
            }
            else if (TestCategory == XTestCategory.APPBACKCOMP)
            {
                extFilePath = modifiedProductDir;
                if (CategoryDirectory != "")
                {
                    // The library directory is added after the test models directory only when a
                    // category is known.
                    extFilePath += Path.PathSeparator + appLibraryDir;
                }
            }
            else if (TestType == LibraryTestType.CHECKDOCXML)
            {
                // Example: product tag 'acdc' gives <docxml root>/models.acdc, the same 'models.'
                // prefix that OutputSubdirectory uses.
                extFilePath = Path.Combine(SystemUtil.GetOutputRootDir("docxml"), "models." + ProductTag);
            }
            else if (TestType == LibraryTestType.CHECKMODELJAVA)
            {
                extFilePath = Path.Combine(SystemUtil.GetOutputRootDir("modeljava"), ProductTag);
            }
            else if (TestType == LibraryTestType.COMPARE)
            {
                // Two candidates are tried. The first is <models root>/tag, with the root taken
                // from 'cs.modelsroot' or else the models output root. The second is models/tag
                // beside the parent of the Cs root, appended only when it exists and differs from
                // the first. If neither exists, extFilePath stays null.
                String modelsRoot = SystemUtil.GetProperty("cs.modelsroot", SystemUtil.GetOutputRootDir("models"));
                if (Directory.Exists(modelsRoot))
                {
                    String modelsDir = Path.Combine(modelsRoot, ProductTag);
                    if (Directory.Exists(modelsDir))
                    {
                        extFilePath = modelsDir;
                    }
                }
                String modelsDir2 = Path.Combine(Directory.GetParent(SystemUtil.GetCsRoot()).FullName, "models", ProductTag);
                if (Directory.Exists(modelsDir2) && modelsDir2 != extFilePath)
                {
                    extFilePath = extFilePath + Path.PathSeparator + modelsDir2;
                }
            }
            else if (IsApp)
            {
                // Apps search the test models directory first, and add the library directory
                // unless it is the app catalog.
                extFilePath = isAppsCatalog ? modifiedProductDir : 
                    modifiedProductDir + Path.PathSeparator + appLibraryDir;
            }
            else if (ProductDirectory == "")
            {
                // With no product directory, only the test models directory is searched.
                extFilePath = modifiedProductDir;
            }
            else
            {
                // Models search the library directory before the test models directory, again
                // dropping the library directory when it is the app catalog.
                extFilePath = isAppsCatalog ? modifiedProductDir : 
                    appLibraryDir + Path.PathSeparator + modifiedProductDir;
            }
        }

        /// <summary>
        /// Test types NONE and SAVEAPPXMLX fix the mode. For every other type the 'cs.tapptestmode'
        /// property decides, and any value other than 'test' or 'dual', in any case, means DISTR.
        /// </summary>
        private AppTestMode GetTestMode()
        {
            if (TestType == LibraryTestType.NONE)
            {
                return AppTestMode.TEST;
            }
            else if (TestType == LibraryTestType.SAVEAPPXMLX)
            {
                return AppTestMode.DISTR;
            }
            String mode = SystemUtil.GetProperty("cs.tapptestmode", "distr").ToLowerInvariant();
            if (mode == "test")
            {
                return AppTestMode.TEST;
            }
            else if (mode == "dual")
            {
                return AppTestMode.DUAL;
            }
            return AppTestMode.DISTR;
        }

        private String GetTestModelsDir(String libraryRoot)
        {
            return GetTestModelsDir(libraryRoot, ProductTag);
        }

        /// <summary>
        /// Finds a base directory and appends test/models/productTag to it. Under the test data
        /// root, the base is that root itself. Otherwise the walk starts at the parent of
        /// libraryRoot, never libraryRoot itself, and climbs until it finds a folder with a
        /// 'plugins' subfolder. Example: '/inst/applications/x' with '/inst/plugins' present checks
        /// '/inst/applications', then '/inst', giving '/inst/test/models/acdc'. If no ancestor
        /// qualifies, the result is empty.
        /// </summary>
        public static String GetTestModelsDir(String libraryRoot, String productTag)
        {
            StringBuilder retVal = new StringBuilder();
            String testDataRoot = SystemUtil.GetTestDataRoot();
            bool insideTest = libraryRoot.StartsWith(testDataRoot);
            if (insideTest)
            {
                retVal.Append(testDataRoot);
            }
            else
            {
                DirectoryInfo dirInfo = new DirectoryInfo(libraryRoot);
                do
                {
                    dirInfo = dirInfo.Parent;
                }
                while (dirInfo != null && dirInfo.GetDirectories("plugins").Length == 0);
                if (dirInfo != null)
                {
                    retVal.Append(dirInfo.FullName);
                }
            }
            if (retVal.Length > 0)
            {
                retVal.Append(fs).Append("test").Append(fs).Append("models").Append(fs).Append(productTag);
            }           
            return retVal.ToString();
        }
        
        /// <summary>
        /// Sets StartFilePath only when a file is found; a null name or a failed search leaves it
        /// unchanged. An existing rooted path is taken as is. Otherwise only the file name is
        /// looked up along GetExtFilePath, with '.mph' added when it has no extension. A name
        /// without an extension falls back to Name plus '.mph'.
        /// </summary>
        public void ResolveStartFilePath(String startFilename)
        {
            FileInfo outFile = null;
            if (startFilename != null)
            {
                bool hasExt = Path.GetExtension(startFilename).Length > 0;
                if (Path.IsPathRooted(startFilename) && File.Exists(startFilename))
                {
                    outFile = new FileInfo(startFilename);
                }
                else if (hasExt)
                {
                    outFile = SystemUtil.ResolveExternalFile(Path.GetFileName(startFilename),
                        null, GetExtFilePath());
                }
                else
                {
                    outFile = SystemUtil.ResolveExternalFile(
                        Path.GetFileNameWithoutExtension(startFilename) + ".mph",
                        null, GetExtFilePath());
                }
                if (outFile == null && !hasExt)
                {
                    outFile = SystemUtil.ResolveExternalFile(Name + ".mph",
                        null, GetExtFilePath());
                }
            }
            if (outFile != null)
            {
                StartFilePath = outFile.FullName;
            }
        }

        private void UpdateExternalFilePath()
        {
            String cspath = SystemUtil.GetProperty("cs.path");
            String appLibraryDir = getApplicationLibraryDirectory();
            if (cspath != null)
            {
                List<String> pathsInEf = new List<String>(cspath.Split(Path.PathSeparator));
                if (!pathsInEf.Contains(appLibraryDir))
                {
                    List<String> props = new List<String>();
                    props.Add("cs.path");
                    props.Add(appLibraryDir + Path.PathSeparator + cspath);
                    SystemUtil.SetProperties(props);
                }
            }
        }

        /// <summary>
        /// Creates rootDir/OutputSubdirectory, parents included, if it is missing. With no
        /// subdirectory set, the concatenation leaves just rootDir plus a separator.
        /// </summary>
        private String GetOutputDirectory(String rootDir)
        {
            var outdir = new DirectoryInfo(rootDir + fs + OutputSubdirectory);
            if (!outdir.Exists)
            {
                outdir.Create();
            }
            return outdir.FullName;
        }

        /// <summary>
        /// Apps write to 'screenshots' and other categories to 'figs'; the directory is created if
        /// it is missing.
        /// </summary>
        public String getDocFigFilePath(String filename)
        {
            String outputType = testCategory == XTestCategory.LIBRARYAPP ? "screenshots" : "figs";
            return DoGetOutputImageFilePath(ref filename, outputType);
        }

        /// <summary>
        /// Drops any directory part of filePath and places the bare name in the output directory.
        /// The result is written back through the ref parameter as well as returned, so
        /// 'a/b/fig1.png' with output dir D gives D/fig1.png.
        /// </summary>
        private String DoGetOutputImageFilePath(ref String filePath, String outputType)
        {
            filePath = Path.GetFileName(filePath);
            String dir = GetOutputDirectory(SystemUtil.GetOutputRootDir(outputType));
            if (dir != null)
            {
                filePath = dir + fs + filePath;
            }
            return filePath;
        }

        /// Returns the error output file path as a String. The required directory and its parent are created if they do not exist.
        /// To be used by CS testing system.
        internal String getErrorFigFilePath()
        {
            String apgpath = "";
            String testClassNm = TestClass;
            // TestClass must be non-null, and its last dot-separated part names the file. For
            // example, 'a.b.MyTest' with Name 'busbar' and host 'h1' gives
            // 'MyTest.busbar-netgui-h1.png' in the 'errorfigs' output folder. Without a dot, the
            // whole class name is used.
            int dix = testClassNm.LastIndexOf('.');
            String clazzNm = testClassNm.Substring(dix + 1);
            String errFileNm = clazzNm + "." + Name + "-netgui-" + SystemUtil.GetHostName() + apgpath + ".png";
            return ResolveErrorFigFilePath(errFileNm);
        }

        private String ResolveErrorFigFilePath(String filename)
        {
            return DoGetOutputImageFilePath(ref filename, "errorfigs");
        }
        
        /// <summary>
        /// Prefers the T applications root, falls back to the standard one, and returns empty when
        /// neither exists on disk. GetCategory then yields no category.
        /// </summary>
        public static String getApplicationsRoot()
        {
            String applicationsRoot = SystemUtil.GetTApplicationsRoot();
            if (Directory.Exists(applicationsRoot))
            {
                return applicationsRoot;
            }
            applicationsRoot = SystemUtil.GetApplicationsRoot();
            if (Directory.Exists(applicationsRoot))
            {
                return applicationsRoot;
            }
            return "";
        }

        /// <summary>
        /// Looks for an 'applications' folder two levels above the T applications root, so
        /// '/src/x/apps' leads to '/src/applications'. If that folder is missing,
        /// SystemUtil.GetApplicationsRoot is taken as given. The product and category folders are
        /// then appended by concatenation.
        /// </summary>
        private String GetDistrApplicationsRoot()
        {
            DirectoryInfo appsRootDir = null;
            String appsRoot = null;
            DirectoryInfo tAppsRootDir = new DirectoryInfo(SystemUtil.GetTApplicationsRoot());
            if (tAppsRootDir.Exists && tAppsRootDir.Parent != null && tAppsRootDir.Parent.Exists)
            {            
                DirectoryInfo applicationsDir = tAppsRootDir.Parent.Parent;
                if (applicationsDir.Exists)
                {
                    appsRootDir = new DirectoryInfo(applicationsDir.FullName + fs + "applications");
                    if (appsRootDir.Exists)
                    {
                        appsRoot = appsRootDir.FullName;
                    }
                }
            }
            if (appsRoot == null)
            {
                appsRoot = SystemUtil.GetApplicationsRoot();
            }
            return appsRoot +fs+ ProductDirectory +fs +  CategoryDirectory;
        }

        /// <summary>
        /// SolutionInfo starts null, which concatenation treats as empty, so two calls with 't1'
        /// and 't2' give 't1#t2#'.
        /// </summary>
        public void AppendSolutionTime(String solutionTime)
        {
            SolutionInfo = SolutionInfo + solutionTime + "#";
        }
        
        /// <summary>
        /// Prefers a folder named after the x-file inside DirectoryPath, joined with a backslash,
        /// and falls back to DirectoryPath itself.
        /// </summary>
        public String getFilesDirectory()
        {
            String filesDirectory = DirectoryPath + '\\' + Name;
            if (Directory.Exists(filesDirectory))
            {
                return filesDirectory;
            }
            return DirectoryPath;
        }

        /// <summary>
        /// Must be called before the first GetErrourCount, because a counter set after that is
        /// never read.
        /// </summary>
        public void SetTestErrorCounter(ITestErrorCounter testErrorCounter)
        {
            this.testErrorCounter = testErrorCounter;
        }

        /// <summary>
        /// Reads the counter once, using 0 when none is set, then drops the reference and returns
        /// the cached value from then on.
        /// </summary>
        public int GetErrourCount()
        {
            if (errorCount == -1)
            {
                errorCount = testErrorCounter != null ? testErrorCounter.GetErrorCount() : 0;
                testErrorCounter = null;
            }
            return errorCount;
        }

        /// Returns whether the x-file should be repeated (-> dual mode) and resets the x-file state if so.
        public bool Repeat()
        {
            // Rebuilds the search path, which in dual mode now points at the library directory,
            // and looks up the same start file name there before consuming the pending repeat. A
            // second call returns false. If StartFilePath is null, the lookup finds nothing and
            // StartFilePath stays unchanged.
            bool repeat = dualModeCounter > 0;
            if (repeat)
            {
                SetExtFilePath();
                ResolveStartFilePath(Path.GetFileName(StartFilePath)); 
                dualModeCounter--;
            }
            return repeat;
        }

        /// <summary>
        /// Gives the lower-case member name, e.g. LIBRARYAPP gives 'libraryapp'.
        /// </summary>
        public static String GetTestCategoryString(XTestCategory TestCategory)
        {
            return Enum.GetName(typeof(XTestCategory), TestCategory).ToLowerInvariant();
        }

        /// <summary>
        /// Gives the lower-case member name, e.g. CHECKDOCXML gives 'checkdocxml'.
        /// </summary>
        public static String GetTestTypeString(LibraryTestType TestType)
        {
            return Enum.GetName(typeof(LibraryTestType), TestType).ToLowerInvariant();
        }
    }
}
