/*
 * Runs localisation in a separate AppDomain rooted at the given path and reaches it through a
 * remoting proxy. The constructor creates the domain, unwraps the proxy, stores the culture and at
 * once picks and applies the language, so an instance can localise as soon as it is built. The
 * Localize methods pass their calls straight to the proxy.
 */
using System;
using System.Globalization;
using System.Reflection;
using RallaVik;

namespace Rennetor.LiveLink.Excel.Core.Util
{
    /// <summary>
    /// LocalisationResolver is responsible for administrating the localisation process as well as localising strings. It contains the
    /// UtilLocalisationResolver object which handles the actual localisation.
    /// </summary>
    public class LocalisationResolver : ILocalisationResolver
    {
        /// <summary>
        /// Proxy to the object living in LocalizationDomain; every localisation call crosses the
        /// domain boundary through it.
        /// </summary>
        private IUtilLocalisationResolver _UtilLocalisationResolver;
        /// <summary>
        /// Set only by SetRennetorLanguage. It keeps the code exactly as DetermineRennetorLanguage
        /// returned it, without the underscore swap that ConvertCultureInfoToClosestRENNETORCode
        /// applies.
        /// </summary>
        private string rennetorLanguage;
        private readonly AppDomain _localizationDomain;

        public LocalisationResolver(CultureInfo cultureInfo, string rootpath, bool all)
        {
            var setup = new AppDomainSetup()
            {
                ShadowCopyFiles = "false",
                ApplicationBase = rootpath,
                DisallowApplicationBaseProbing = false,
                PrivateBinPath = "bin;bin/win64;lib;lib/win64"
            };

            AppDomain evalDomain = AppDomain.CreateDomain("LocalizationDomain", null, setup);
            _localizationDomain = evalDomain;

            _UtilLocalisationResolver = _localizationDomain.CreateInstanceFromAndUnwrap(
                Assembly.GetAssembly(this.GetType()).Location,
                "Rennetor.LiveLink.Excel.Core.Util.UtilLocalisationResolver") as IUtilLocalisationResolver;

            // LocalCulture must be set before SetRennetorLanguage, which reads it to pick the
            // language.
            LocalCulture = cultureInfo;
            SetRennetorLanguage();
        }

        public void BuildDebugList()
        {
        }

        public string RennetorLanguage
        {
            get { return rennetorLanguage; }
        }

        /// <summary>
        /// Asks the proxy for the closest code and swaps underscores for hyphens, so zh_CN would
        /// come back as zh-CN. It changes neither the stored language nor the locale.
        /// </summary>
        public string ConvertCultureInfoToClosestRENNETORCode(CultureInfo ci)
        {
            string rennetorLang = _UtilLocalisationResolver.DetermineRennetorLanguage(ci);

            return rennetorLang.Replace('_', '-');
        }

        public string GetRennetorLanguageArgument()
        {
            // With en-US stored, this yields -Dcs.locale=en-US.
            return "-Dcs.locale="+RennetorLanguage;
        }

        public bool IsInitialized { get; private set; }

        public CultureInfo LocalCulture { get; private set; }

        public string Localize(string resourceID)
        {
            return _UtilLocalisationResolver.Localize(resourceID);
        }

        public string LocalizeAndCapitalize(string resourceID, bool ignoreNoCapWordList = false)
        {
            return _UtilLocalisationResolver.LocalizeAndCapitalize(resourceID,true);
        }

        public string LocalizeAndCapitalizeAll(string resourceID)
        {
            return _UtilLocalisationResolver.LocalizeAndCapitalizeAll(resourceID);
        }

        public string LocalizeError(string resourceID)
        {
            return _UtilLocalisationResolver.LocalizeError(resourceID);
        }

        /// <summary>
        /// LocalCulture has a private setter, so a repeat call applies the constructor's culture
        /// again. The chosen code is both stored and sent to SetLocale in the other domain.
        /// </summary>
        public void SetRennetorLanguage()
        {
            rennetorLanguage = _UtilLocalisationResolver.DetermineRennetorLanguage(LocalCulture);
            _UtilLocalisationResolver.SetLocale(rennetorLanguage);
        }

        /// <summary>
        /// Each get builds a new nine-element array that lines up index for index with
        /// SupportedLanguageNames, so callers may change the copy they receive.
        /// </summary>
        public string[] SupportedLanguageCodes
        {
            get { return new[] { "zh-CN", "zh-TW", "en-US", "fr-FR", "de-DE", "it-IT", "ja-JP", "ko-KR", "es-ES" }; }
        }

        public string[] SupportedLanguageNames
        {
            get { return new[] { "Chinese, Simplified", "Chinese, Traditional", "English", "French", "German", "Italian", "Japanese", "Korean", "Spanish" }; }
        }
    }
}
