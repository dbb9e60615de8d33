using System;
using System.Diagnostics;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Services;


namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    ///   Opens the help through HHP or if it cannot be launch, opens the help in a web browser.
    /// </summary>
    /// <seealso cref="ICommand" />
    public class HelpOpen : ICommand
    {
        /// <summary>
        ///   The constants
        /// </summary>
        private readonly IConstants _Constants;

        /// <summary>
        ///   The common service builder
        /// </summary>
        private readonly ICoreServiceBuilder _Builder;

        /// <summary>
        ///   The ribbon
        /// </summary>
        private readonly ILiveLinkRibbon _Ribbon;

        /// <summary>
        ///   Initializes a new instance of the <see cref="HelpOpen" /> class.
        /// </summary>
        /// <param name="commonServiceBuilder">The common service builder.</param>
        /// <param name="ribbon">The ribbon.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   commonServiceBuilder
        ///   or
        ///   ribbon
        /// </exception>
        public HelpOpen(IRibbonServiceBuilder commonServiceBuilder, ILiveLinkRibbon ribbon)
        {
            if (commonServiceBuilder == null)
            {
                throw new ArgumentNullException("commonServiceBuilder");
            }

            if (ribbon == null)
            {
                throw new ArgumentNullException("ribbon");
            }

            _Builder = commonServiceBuilder;
            _Ribbon = ribbon;
            _Constants = _Builder.CreateConstants();
        }

        /// <summary>
        ///   Opens the help
        /// </summary>
        public void Execute()
        {
            

            try
            {
                // Any exception from the ribbon help call falls through to the local HTML
                // documentation.
                _Ribbon.ShowHelp("llexcelribbon_ribbon");
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
                // The fallback runs inside the catch block, so an exception thrown here leaves
                // Execute uncaught.
                var doc = new DocumentationService(_Builder);
                doc.OpenLocalDocumentation(_Constants.LiveLinkForExcelHtmlHelpIndex);
            }
        }

    }
}
