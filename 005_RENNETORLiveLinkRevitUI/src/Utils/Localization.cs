/*
 * Supplies localized text by looking keys up through FlLocale, and carries the logger and
 * installation paths the commands need. The static Current instance is the shared access point for
 * the commands and stays null until it is assigned. The language list is fixed. The current
 * language comes from the UI culture's English name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RallaVik;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Utils
{
    /// <summary>
    /// The link's texts, from the product's locale bundles (FlLocale), with its logger and paths.
    /// The add-in sets Current at start-up for the commands.
    /// </summary>
    public class Localization : ILocalization
    {
        public Localization(ILogger logger, IRennetorPaths rennetorPaths)
        {
            Logger = logger;
            RennetorPaths = rennetorPaths;
        }

        public static Localization Current { get; set; }

        public ILogger Logger { get; }

        public IRennetorPaths RennetorPaths { get; }

        public IEnumerable<string> GetAvailableRennetorLanguages()
        {
            return new[] { "English", "German", "Spanish", "French", "Italian", "Japanese", "Korean", "Chinese, Simplified", "Chinese, Traditional" };
        }

        public string GetCurrentlySelectedLanguage()
        {
            return CultureInfo.CurrentUICulture.EnglishName;
        }

        public string Localize(string key)
        {
            return FlLocale.getString(key);
        }

        public string LocalizeAndCapitalize(string key)
        {
            return FlLocale.getString(key, true);
        }

        /// <summary>Every word capitalized.</summary>
        public string LocalizeAndCapitalizeAll(string key)
        {
            // For example, a localized "save all files" becomes "Save All Files". Splitting on
            // single spaces keeps the empty segments that double spaces create, so the original
            // spacing survives the join.
            return string.Join(" ", Localize(key).Split(' ').Select(w => w.Length == 0 ? w : char.ToUpper(w[0], CultureInfo.CurrentCulture) + w.Substring(1)));
        }

        public string LocalizeError(string key)
        {
            return FlLocale.getString(key);
        }
    }
}
