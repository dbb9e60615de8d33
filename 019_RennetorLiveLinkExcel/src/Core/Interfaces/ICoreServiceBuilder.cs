/*
 * Declares a factory through which callers get each core service, from dialogs and Excel range
 * helpers to path, localisation and connection services. Besides the Create methods it carries two
 * settable values, LanguageChanged and CurrentLanguage, which any holder of the builder can read
 * or change.
 */
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface ICoreServiceBuilder
    {
        IDialogService CreateDialogService();
        IExcelUtilCore CreateExcelUtilCore();
        IFileLockResolver CreateFileLockResolver();
        IModelLibraryPathResolver CreateModelLibraryPathResolver();
        IPropertiesUtil CreatePropertyUtil();
        bool LanguageChanged { get; set; }
        string CurrentLanguage { get; set; }

        IConstants CreateConstants();
        ILocalisationResolver CreateLocalisationResolver();
        ILocalisationResolver CreateLocalisationResolver(string languageId);
        IDocumentationResolver CreateDocumentationResolver();
        IExcelRangeUtilCore CreateExcelRangeUtilCore();
        /// <summary>
        /// CreateModelUpdateService and CreateRennetorModelFunction are built from a model service
        /// that the caller supplies; leaving out results passes false.
        /// </summary>
        IModelUpdateService CreateModelUpdateService(IRennetorModelService rennetorModelService, bool setFrames, bool splitValue, bool results = false);
        IRennetorModelFunction CreateRennetorModelFunction(IRennetorModelService rennetorModelService);
        IExcelActive CreateExcelActive();
        IRennetorPathResolver CreateRennetorPathResolver();
        IRennetorConnectionServiceCore CreateRennetorConnectionServiceCore();
        IModelUtil CreateModelUtility();
    }
}
