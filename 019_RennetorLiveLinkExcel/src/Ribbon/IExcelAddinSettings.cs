/*
 * Declares the add-in's settings: graphics and thumbnail options, dialog position, server host,
 * port and login, formatting, frames and column width, scaling and geometry detail, progress
 * display, language choice and overwrite checks, with Save alongside. Port is held as a string.
 * Read-only members report Excel's locale, including its list and decimal separators, country
 * code, country setting and non-English function flag.
 */
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Ribbon {
    public interface IExcelAddinSettings {
        bool InsertGraphics { get; set; }
        Point DialogLocation { get; set; }
        void Save();
        bool UseGraphics { get; set; }
        bool ClassKitLicense { get; set; }
        string HostName { get; set; }
        string Port { get; set; }
        bool RememberPassword { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        bool SplitValue { get; set; }
        bool AutomaticParameterUpdate { get; set; }
        bool Thumbnail { get; set; }
        bool Formatting { get; set; }
        bool Frames { get; set; }
        bool AutoWidth { get; set; }
        float Scaling { get; set; }
        int GeometryDetail { get; set; }
        bool ShowProgress { get; set; }
        bool ManualLanguage { get; set; }
        string Language { get; set; }
        bool OverWriteCheck { get; set; }
        int LanguageId { get; }
        string ExcelListSeparator { get; }
        string ExcelDecimalPointSeparator { get; }
        /// <summary>
        /// These three are nullable, so each can report that no value is present.
        /// </summary>
        double? ExcelCountryCode { get; }
        double? ExcelCountrySetting { get; }
        bool? ExcelNonEnglishFunctions { get; }
        bool DisplayAlerts { get; set; }
        string StatusBar { get; set; }
        bool ShowStartUpWindow { get; set; }
    }
}
