/*
 * Adapts a UIControlledApplication to IRevitApiProvider. The getters read product, version and
 * language from its ControlledApplication. The create methods pass ribbon and button requests to
 * Revit and wrap the results in Revit* adapter types. The language methods map Revit's language
 * enum onto a fixed set of language names. SetParameterInfoResult is a plain result holder whose
 * constructor fills in non-null defaults.
 */
namespace RENNETOR.LiveLink.Revit
{
    using System;
    using System.Collections.Generic;
    
    using Autodesk.Revit.UI;

    using RENNETOR.LiveLink.Revit.UI;

    using RENNETOR.LiveLink.Revit.Interfaces;

    using Autodesk.Revit.ApplicationServices;

    #region RevitApiProvider

    public class RevitApiProvider : IRevitApiProvider
    {
        /// <summary>
        /// Held for the provider's lifetime, and every member reads or calls through it, so a null
        /// passed to the constructor surfaces as a NullReferenceException on the first member call.
        /// </summary>
        private readonly UIControlledApplication application;

        public RevitApiProvider(UIControlledApplication application)
        {
            this.application = application;
        }

        public string GetRevitProductVersionName()
        {
            return application.ControlledApplication.VersionName;
        }

        public string GetRevitProduct()
        {
            return application.ControlledApplication.Product.ToString();
        }

        public string GetRevitVersion()
        {
            return application.ControlledApplication.VersionNumber;
        }

        public string GetCurrentRevitLanguage()
        {
            // Returns the LanguageType member's name, for example "English_USA", which is the form
            // GetMatchingRennetorLanguage expects.
            return application.ControlledApplication.Language.ToString();
        }

        public IEnumerable<string> GetAvailableRevitLanguages()
        {
            // These enum names are the only strings GetMatchingRennetorLanguage can parse.
            return Enum.GetNames(typeof(LanguageType));
        }

        public string GetMatchingRennetorLanguage(string currentRevitLanguage)
        {
            // Enum.Parse is case-sensitive here and throws an ArgumentException for any name that
            // is not a LanguageType member, so display labels cannot be passed in.
            LanguageType language = (LanguageType)Enum.Parse(typeof(LanguageType), currentRevitLanguage);
            string rennetorLanguage = "English";
            // Only English, German, Spanish, French, Italian, the two Chinese variants, Japanese
            // and Korean get their own name. For example, "Dutch" or "Russian" parse fine but map
            // to "English", as does any member not listed.
            switch (language)
            {
                case LanguageType.English_USA: rennetorLanguage = "English"; break;
                case LanguageType.English_GB: rennetorLanguage = "English"; break;
                case LanguageType.German: rennetorLanguage = "German"; break;
                case LanguageType.Spanish: rennetorLanguage = "Spanish"; break;
                case LanguageType.French: rennetorLanguage = "French"; break;
                case LanguageType.Italian: rennetorLanguage = "Italian"; break;
                case LanguageType.Dutch: rennetorLanguage = "English"; break;
                case LanguageType.Chinese_Simplified: rennetorLanguage = "Chinese, Simplified"; break;
                case LanguageType.Chinese_Traditional: rennetorLanguage = "Chinese, Traditional"; break;
                case LanguageType.Japanese: rennetorLanguage = "Japanese"; break;
                case LanguageType.Korean: rennetorLanguage = "Korean"; break;
                case LanguageType.Russian: rennetorLanguage = "English"; break;
                case LanguageType.Czech: rennetorLanguage = "English"; break;
                case LanguageType.Polish: rennetorLanguage = "English"; break;
                case LanguageType.Brazilian_Portuguese: rennetorLanguage = "English"; break;
                default:
                    rennetorLanguage = "English"; break;
            }

            return rennetorLanguage;
        }

        public string GetAddInName()
        {
            return this.application.ActiveAddInId.GetAddInName();
        }

        public void CreateRibbonTab(string ribbonName)
        {
            this.application.CreateRibbonTab(ribbonName);
        }

        public IRibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            return new RevitRibbonPanel(application.CreateRibbonPanel(tabName, panelName));
        }

        public IPushButtonData CreatePushButton(string name, string text, string assemblyName, string className, string availabilityClass = "")
        {
            PushButtonData pushButtonData = new PushButtonData(name, text, assemblyName, className);
            // An empty or whitespace-only class name such as "  " leaves AvailabilityClassName
            // unset, so the button keeps Revit's default availability.
            if (!string.IsNullOrWhiteSpace(availabilityClass))
            {
                pushButtonData.AvailabilityClassName = availabilityClass;
            }

            return new RevitPushButtonData(pushButtonData);
        }

        public IDockablePanesRegistrator CreateDockablePanesRegistrator()
        {
            return new DockablePanesRegistrator(this.application);
        }
    }

    #endregion

    /// <summary>
    /// The constructor starts ErrorDescription as "" and NamesNotFound as an empty list rather than
    /// null, and HasErrors starts false.
    /// </summary>
    public class SetParameterInfoResult
    {
        public bool HasErrors { get; set; }

        public string ErrorDescription { get; set; }

        public IList<string> NamesNotFound { get; set; }

        public SetParameterInfoResult()
        {
            ErrorDescription = string.Empty;
            NamesNotFound = new List<string>();
        }
    }
}
