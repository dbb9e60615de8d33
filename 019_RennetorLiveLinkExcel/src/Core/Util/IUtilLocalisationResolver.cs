/*
 * Internal counterpart of the localisation resolver: the same Localize family, plus SetLocale,
 * which takes a language string, and DetermineRennetorLanguage, which works from a CultureInfo.
 */
using System.Globalization;

namespace Rennetor.LiveLink.Excel.Core.Util
{
    internal interface IUtilLocalisationResolver
    {
        string LocalizeError(string resourceID);
        string LocalizeAndCapitalizeAll(string resourceID);
        string LocalizeAndCapitalize(string resourceID, bool ignoreNoCapWordList = false);
        string Localize(string resourceID);
        void SetLocale(string rennetorLanguage);
        string DetermineRennetorLanguage(CultureInfo LocalCulture);
    }
}
