/*
 * Opens the add-in's help through the ribbon's ShowHelp. If that call throws, it logs the
 * exception to debug output and opens the local help file named by the constants, through a
 * DocumentationService built from the same builder.
 */
using System;
using System.Diagnostics;

using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Services;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// This class gets chosen when the user requests the documentation
    /// </summary>
    public class DocumentationOpen : ICommand
    {
        private readonly IConstants _Constants;
        private readonly ICoreServiceBuilder _Builder;
        private readonly ILiveLinkRibbon _Ribbon;

        public DocumentationOpen(IRibbonServiceBuilder commonServiceBuilder, ILiveLinkRibbon ribbon)
        {
            if (commonServiceBuilder == null) throw new ArgumentNullException("commonServiceBuilder");
            if (ribbon == null) throw new ArgumentNullException("ribbon");
            _Builder = commonServiceBuilder;
            _Ribbon = ribbon;

            _Constants = _Builder.CreateConstants();

        }

        public void Execute()
        {
            try
            {
                // An empty topic is passed. Exceptions raised by the fallback inside the catch are
                // not caught here and reach the caller.
                _Ribbon.ShowHelp("");
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                var service = new DocumentationService(_Builder);
                service.OpenLocalDocumentation(_Constants.RennetorHelpdeskHelpFile); 
            }
            

        }
    }
}
