/*
 * A factory contract that extends the core builder and supplies the ribbon's selectors, loaders,
 * Excel helpers and server services. Callers get each piece from a Create method rather than
 * constructing it themselves, so swapping the builder swaps every piece it produces. The settable
 * Settings, Globals and Ribbon properties are state held on the builder itself.
 */
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IRibbonServiceBuilder : ICoreServiceBuilder
    {
        ILockSelector CreateLockSelector(string user, string time);
        IParticlesSelector CreateParticlesSelector(IDialogProperties dialogProperties, IRennetorModelService rennetorModelService, string[] particleDatasetTags);
        IInterpolationSelector CreateInterpolationSelector(IRennetorModelService rennetorModelService, IInterpolationCommentData interpolationData);
        ITablesFormSelector CreateTablesFormSelector(IRennetorModelService rennetorModelService);
        IFunctionSelector CreateFunctionSelector(string[] names);
        IDerivedValuesSelector CreateDerivedValuesSelector(IDialogProperties dialogProperties, string[] namesList, IRennetorModelService rennetorModelService);
        IVariablesSelector CreateVariablesSelector(string[] nameslist);
        IPointSelector CreatePointSelector(IRennetorModelService rennetorModelService);
        IPlotGroupSelector CreatePlotGroupSelector(IRennetorModelService rennetorModelService, string plotGroupTag);
        /// <summary>
        /// Builds the definitions-update selector from an array of Excel interop Range objects.
        /// </summary>
        IDefinitionsUpdateSelector CreateParameterUpdateSelector(Microsoft.Office.Interop.Excel.Range[] ranges);
        /// <summary>
        /// Takes the ribbon as an argument even though the builder also holds a Ribbon property.
        /// </summary>
        IModelLoader CreateModelLoader(ILiveLinkRibbon ribbon);
        IModelImageLoader CreateModelImageLoader();
        RennetorConnectionService CreateRennetorConnectionService();
        IRennetorUserManager CreateRennetorUserManager();
        IExcelRangeUtil CreateExcelRangeUtil();
        IExcelUtil CreateExcelUtil();
        /// <summary>
        /// Settings, Globals and Ribbon are read-write, so whoever holds the builder can replace
        /// them.
        /// </summary>
        IExcelAddinSettings Settings { get; set; }
        IExcelAddinGlobals Globals { get; set; }
        IModelFileSelector CreateModelFileSelector();
        ILiveLinkRibbon Ribbon { get; set; }
        IModelFileLockResolver CreateModelFileLockResolver();
        IRennetorServerService CreateRennetorServerService();
        IFileNameCommentResolver CreateFileNameCommentResolver();
        IResultAction CreateResultAction();
        /// <summary>
        /// Qualified because this namespace declares its own IParameterTable, and an unqualified
        /// name would bind to that one before any imported namespace.
        /// </summary>
        Core.Interfaces.IParameterTable CreateParameterTable();
        IModelBackstageStatus CreateModelBackstageStatusResolver();
    }
}
