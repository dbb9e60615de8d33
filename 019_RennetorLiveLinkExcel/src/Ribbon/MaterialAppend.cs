/*
 * A ribbon command that holds the services it was constructed with. On each Execute it builds a
 * new MaterialUtil from those services, calls MaterialCreate with true, and disposes the util when
 * that call returns.
 */
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Appends the sheet's material data to the material made before.
    /// </summary>
    public class MaterialAppend : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly ILiveLinkRibbon _Ribbon;

        public MaterialAppend(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon)
        {
            _Builder = ribbonServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _Ribbon = ribbon;
        }

        public void Execute()
        {
            // The using block disposes the util even when MaterialCreate throws, so no util
            // outlives one command run.
            using (var materialUtil = new MaterialUtil(_Builder, _RennetorModelService, _Ribbon))
            {
                materialUtil.MaterialCreate(true);
            }
        }
    }
}
