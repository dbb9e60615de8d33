/*
 * Ribbon command that starts the application found by the path resolver. The resolver is created
 * once in the constructor, and each Execute resolves the path and passes it to
 * ApplicationsUtil.RunMphApplication with a null second argument.
 */
using System.Diagnostics;
using Rennetor.LiveLink.ApplicationsLaunching;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class ModelRunApplication : ICommand
    {
        private IRennetorPathResolver _RennetorPathResolver;

        public ModelRunApplication(IRibbonServiceBuilder builder, ILiveLinkRibbon ribbon, IExcelAddinGlobals globals, IExcelAddinSettings settings)
        {
            // The assertion is active only in Debug builds; in Release a null builder fails on the
            // next line instead.
            Debug.Assert(!(builder == null), "builder is null.");
            
            _RennetorPathResolver = builder.CreateRennetorPathResolver();
        }

        public void Execute()
        {
            // The path is resolved again on every Execute rather than cached in the constructor.
            string filename = this._RennetorPathResolver.GetRennetorPath();
            ApplicationsUtil.RunMphApplication(filename, null);
        }
    }
}
