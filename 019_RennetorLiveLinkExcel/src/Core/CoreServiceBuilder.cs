/*
 * A factory that the Excel live-link core asks for its services. Each Create method returns a new
 * instance, except the documentation resolver, which is cached. Several products receive the
 * builder itself and draw their own dependencies from it, so a subclass that overrides a virtual
 * method also changes what those products get. Both localisation methods store their result in the
 * public _LocalisationResolver property; a failed creation leaves that property as it was.
 */
namespace Rennetor.LiveLink.Excel.Core
{
    using Interfaces;
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using VelteLix;
#pragma warning disable 618
    using Util;
    using Rennetor.LiveLink.Excel.Ribbon;

    public class CoreServiceBuilder : ICoreServiceBuilder
    {
        private IDocumentationResolver _DocumentationResolver;

        public bool LanguageChanged { get; set; }

        public string CurrentLanguage { get; set; }

        /// <summary>
        /// Shared by both localisation overloads and read by CreateModelLibraryPathResolver. It
        /// holds whichever resolver was created most recently.
        /// </summary>
        public ILocalisationResolver _LocalisationResolver { get; set; }

        public virtual IExcelActive CreateExcelActive()
        {
            return new ExcelActiveCore();
        }

        public virtual IFileLockResolver CreateFileLockResolver()
        {
            return new FileLockResolver();
        }

        public virtual IPropertiesUtil CreatePropertyUtil()
        {
            return new PropertiesUtil();
        }

        /// <summary>
        /// A separate dialog service is built around a new localisation resolver, while the path
        /// resolver gets the shared field that this call has just refreshed.
        /// </summary>
        public virtual IModelLibraryPathResolver CreateModelLibraryPathResolver()
        {
            IDialogService dialogService = new DialogService(CreateLocalisationResolver());
            return new ModelLibraryPathResolver(dialogService, _LocalisationResolver);
        }

        public virtual IDialogService CreateDialogService()
        {
            return new DialogService(CreateLocalisationResolver());
        }

        public virtual IExcelUtilCore CreateExcelUtilCore()
        {
            // The util core receives the builder itself, so it draws its services from these same
            // overridable methods.
            return new ExcelUtilCore(this);
        }

        public virtual IConstants CreateConstants()
        {
            return new Constants();
        }

        public virtual IRennetorPathResolver CreateRennetorPathResolver()
        {
            // Every call builds a fresh constants object for the new path resolver.
            return new RennetorPathResolver(this.CreateConstants());
        }
       
        public virtual ILocalisationResolver CreateLocalisationResolver()
        {
            // Failures are written to the debug output and swallowed, so the caller gets whatever
            // resolver was set before, possibly null.
            CultureInfo ci = null;
            try
            {
                // The culture is fixed to en-US here; the overload below picks it from a language
                // id instead.
                ci = new CultureInfo("en-US");
                var pathresolver = this.CreateRennetorPathResolver();

                string rootpath = pathresolver.GetRennetorPath();
                // Debug.Assert only fires in debug builds. In a release build a null path goes on
                // to the resolver's constructor.
                Debug.Assert(null != rootpath, "null != rootpath");

                this._LocalisationResolver = new LocalisationResolver(ci, rootpath, true);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            return _LocalisationResolver;
        }

        public virtual ILocalisationResolver CreateLocalisationResolver(string languageId)
        {
            CultureInfo ci = null;
            // The list holds nine cultures, and Contains compares ids exactly and
            // case-sensitively, so "de-de" falls back to en-US just as an unlisted id does.
            List<string> supportedCultureIdList =  new List<string>(){"zh-CN", "zh-TW", "en-US", "fr-FR","de-DE","it-IT","ja-JP","ko-KR","es-ES"};
            try
            {
                // Only the listed cultures are accepted; an empty or unlisted id falls back to
                // en-US.
                ci = (!string.IsNullOrEmpty(languageId) && supportedCultureIdList.Contains(languageId)) ? new CultureInfo(languageId) : new CultureInfo("en-US");
                var pathresolver = this.CreateRennetorPathResolver();

                string rootpath = pathresolver.GetRennetorPath();
                Debug.Assert(null != rootpath, "null != rootpath");
                var plugins = Path.Combine(rootpath, "plugins");
                // A new resolver is built on every call, even when the language has not changed.
                this._LocalisationResolver = new LocalisationResolver(ci, rootpath, true);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            return _LocalisationResolver;
        }

        public virtual IDocumentationResolver CreateDocumentationResolver()
        {
            // Created once and then cached for the life of the builder.
            if (_DocumentationResolver == null)
            {
                var pathresolver = this.CreateRennetorPathResolver();
                string rootpath = pathresolver.GetRennetorPath();
                Debug.Assert(null != rootpath, "null != rootpath");

                _DocumentationResolver = new DocumentationResolver(rootpath);
            }
            return _DocumentationResolver;
        }

        public virtual IExcelRangeUtilCore CreateExcelRangeUtilCore()
        {
            // Like the util core, the range util core takes the builder and pulls its constants
            // and active-Excel access from it.
            return new ExcelRangeUtilCore(this);
        }
        public virtual IModelUpdateService CreateModelUpdateService(IRennetorModelService rennetorModelService, bool setFrames, bool splitValue, bool results = false)
        {
            // results defaults to false. All three flags go straight to the service, together with
            // the builder.
            return new ModelUpdateService(this, rennetorModelService, setFrames, splitValue, results);
        }
        public virtual IRennetorModelFunction CreateRennetorModelFunction(IRennetorModelService rennetorModelService)
        {
            return new RennetorModelFunction(rennetorModelService);
        }
        public virtual IRennetorConnectionServiceCore CreateRennetorConnectionServiceCore()
        {
            return new RennetorConnectionServiceCore();
        }
        /// <summary>
        /// Unlike the methods above, this method and the next are not virtual, so a subclass cannot
        /// swap these two utilities by overriding.
        /// </summary>
        public IModelUtil CreateModelUtility()
        {
            return new ModelUtility();
        }
        public IAPIEngine CreateAPIEngineUtility()
        {
            return new APIEngineUtility();
        }
    }
}
