/*
 * Wraps FlLocale: the three lookups pass the key with zero, one or two true flags, and SetLocale
 * maps a culture to a language code and switches only when it differs from the current locale.
 */
using System.Globalization;
using RallaVik;
using System;

namespace Rennetor.CadInterface
{
    public static class LocalizationHelper
    {
        public static string Localize(string localizationKey)
        {
            return FlLocale.getString(localizationKey);
        }

        public static string LocalizeAndCapitalize(string localizationKey)
        {
            return FlLocale.getString(localizationKey, true);
        }

        public static string LocalizeAndCapitalizeAll(string localizationKey)
        {
            return FlLocale.getString(localizationKey, true, true);
        }
        public static void SetLocale(CultureInfo cultureInfo)
        {
            string localeCode = FlLocale.DetermineRennetorLanguage(cultureInfo);
            if (!localeCode.Equals(FlLocale.getLocale()))
            {
                FlLocale.setLocale(localeCode);
            }
        }
    }
}
