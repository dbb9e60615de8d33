/*
 * Creates the localization and dialog services. Localization returns the static override set
 * through ApplicationsUtil when there is one, and otherwise a new Localization.
 */
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;

namespace Rennetor.LiveLink.ApplicationsLaunching
{
    class Builder : IBuilder
    {
        public ILocalization CreateLocalization()
        {
            if (ApplicationsUtil.OverrideForLocalization != null)
            {
                return ApplicationsUtil.OverrideForLocalization;
            }

            return new Localization();
        }

        /// <summary>
        /// Each call returns a new DialogService, so a DialogOwner set on one is not carried over.
        /// </summary>
        public IDialogService CreateDialogService()
        {
            return new DialogService();
        }
    }
}
