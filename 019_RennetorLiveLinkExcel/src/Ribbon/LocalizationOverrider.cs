/*
 * Wraps the ribbon's localisation resolver in the ILocalization interface. Every method hands its
 * argument straight to the resolver that the builder creates, and LocalizeAndCapitalize always
 * passes false as the second argument.
 */
using System.Diagnostics;
using Rennetor.LiveLink.ApplicationsLaunching.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class LocalizationOverrider : ILocalization
    {
        private ILocalisationResolver _LocalisationResolver;

        public LocalizationOverrider(IRibbonServiceBuilder builder)
        {
            Debug.Assert(builder != null, "builder is null.");

            // One resolver is created here and reused by every call. The assert fires only in
            // debug builds; a null builder still throws at this call.
            _LocalisationResolver = builder.CreateLocalisationResolver();
        }

        public string LocalizeAndCapitalize(string resource)
        {
            return _LocalisationResolver.LocalizeAndCapitalize(resource, false);
        }

        public string Localize(string resource)
        {
            return _LocalisationResolver.Localize(resource);
        }

        public string LocalizeError(string resource)
        {
            return _LocalisationResolver.LocalizeError(resource);
        }
    }
}
