/*
 * Declares language selection and string localisation: resource IDs map to localised text, with
 * capitalising variants and a separate one for errors. A CultureInfo can be mapped to the closest
 * supported language code, and the supported codes and names are exposed as arrays. IsInitialized
 * and LocalCulture report the resolver's state.
 */
using System.Globalization;

namespace Rennetor.LiveLink.Excel.Core.Util
{
    public interface ILocalisationResolver
    {
        void BuildDebugList();
        string RennetorLanguage { get; }
        string ConvertCultureInfoToClosestRENNETORCode(CultureInfo ci);
        string GetRennetorLanguageArgument();
        bool IsInitialized { get; }
        CultureInfo LocalCulture { get; }
        string Localize(string resourceID);
        string LocalizeAndCapitalize(string resourceID, bool ignoreNoCapWordList = false);
        string LocalizeAndCapitalizeAll(string resourceID);
        string LocalizeError(string resourceID);
        void SetRennetorLanguage();
        string[] SupportedLanguageCodes { get; }
        string[] SupportedLanguageNames { get; }
    }
}
