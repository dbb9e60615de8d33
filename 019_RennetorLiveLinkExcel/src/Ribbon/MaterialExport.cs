/*
 * Ribbon command that reads the sheet's material data with a MaterialUtil built from the injected
 * services, and exports it into the model only when that read returns true.
 */
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Exports the material data of the sheet into the current model.
    /// </summary>
    public class MaterialExport : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly ILiveLinkRibbon _Ribbon;

        public MaterialExport(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon)
        {
            _Builder = ribbonServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _Ribbon = ribbon;
        }

        public void Execute()
        {
            // A new MaterialUtil is made on every run and disposed when the block ends, whether or
            // not the export ran.
            using (var materialUtil = new MaterialUtil(_Builder, _RennetorModelService, _Ribbon))
            {
                if (materialUtil.ReadSheetData())
                {
                    materialUtil.ExportData();
                }
            }
        }
    }
}
