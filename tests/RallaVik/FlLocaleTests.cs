/*
 * Checks that FlLocale translates keys from the bundles it unpacks for the current locale, and
 * that it maps a culture to a language. The constructor builds the test installation and unpacks
 * again before every test. Each test that switches to de_DE sets en_US back, because the locale is
 * shared and other tests expect it.
 */
using System.Globalization;
using System.IO;
using RallaVik;
using Xunit;

namespace Tests.RallaVik
{
    public class FlLocaleTests
    {
        public FlLocaleTests()
        {
            // Reading Root creates the installation, whose plugin archive holds the bundles that
            // UnpackResources extracts.
            Assert.True(Directory.Exists(TestInstall.Root));
            FlLocale.UnpackResources();
        }

        [Fact]
        public void TranslatesFromTheUnpackedBundlesOfTheChosenLocale()
        {
            FlLocale.setLocale("en_US");
            Assert.Equal("Remember Username and Password", FlLocale.getString("Remember_username_and_password", true));
            // Text after # in a key is an argument placed into the translation, here the file name
            // model.mph.
            Assert.Equal("Open file model.mph", FlLocale.getString("Open_file#model.mph"));
            Assert.Equal("Malformed URI", FlLocale.getString("Malformed_uri"));

            FlLocale.setLocale("de_DE");
            Assert.Equal("Abbrechen", FlLocale.getString("Cancel"));
            Assert.Equal("Datei model.mph \u00f6ffnen", FlLocale.getString("Open_file#model.mph"));
            Assert.Equal("Fehlerhafte URI", FlLocale.getString("Malformed_uri"));
            FlLocale.setLocale("en_US");
        }

        [Fact]
        public void KeyWithNoTranslationIsShownWithSpaces()
        {
            FlLocale.setLocale("de_DE");
            // A key that is missing from the bundle comes back with its underscores turned into
            // spaces. A leading # is dropped, so "#Exit" gives Exit.
            Assert.Equal("No translation here:", FlLocale.getString("No_translation_here:"));
            Assert.Equal("Exit", FlLocale.getString("#Exit"));
            FlLocale.setLocale("en_US");
        }

        [Fact]
        public void LanguageOfACultureNeedsABundle()
        {
            // Austrian German maps to de_DE, while Japanese and Taiwanese Chinese fall back to
            // en_US.
            Assert.Equal("de_DE", FlLocale.DetermineRennetorLanguage(new CultureInfo("de-AT")));
            Assert.Equal("en_US", FlLocale.DetermineRennetorLanguage(new CultureInfo("ja-JP")));
            Assert.Equal("en_US", FlLocale.DetermineRennetorLanguage(new CultureInfo("zh-TW")));
        }
    }
}
