using System.Collections.Specialized;
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// This class makes use of the Settings singleton to provide access to the user settings set in different tabs.
    /// By changing the default values, you can set the behaviour when starting the LiveLink for Excel® program the first time.
    /// </summary>
    public class ExcelAddinSettings : IExcelAddinSettings
    {

        /// <summary>
        /// Each property reads and writes Properties.Settings.Default directly, so a change is held
        /// in memory only and reaches the user config file only when Save is called.
        /// </summary>
        public bool InsertGraphics
        {
            get
            {
                return Properties.Settings.Default.insertgraphics;
            }
            set
            {
                Properties.Settings.Default.insertgraphics = value;
            }
        }

        public Point DialogLocation
        {
            get
            {
                return Properties.Settings.Default.dialoglocation;
            }
            set
            {
                Properties.Settings.Default.dialoglocation = value;
            }
        }

        /// <summary>
        /// Persists every pending setting change at once; setters never save on their own, so
        /// callers must call this after changing values they want kept across sessions.
        /// </summary>
        public void Save()
        {
            Properties.Settings.Default.Save();
        }

        public bool UseGraphics
        {
            get
            {
                return Properties.Settings.Default.usegraphics;
            }
            set
            {
                Properties.Settings.Default.usegraphics = value;
            }
        }

        public bool ClassKitLicense
        {
            get
            {
                return Properties.Settings.Default.ckl;
            }
            set
            {
                Properties.Settings.Default.ckl = value;
            }
        }

        public string HostName
        {
            get
            {
                return Properties.Settings.Default.hostname;
            }
            set
            {
                // Null is stored as an empty string, so the getter never returns null after a
                // write through this property; the same rule applies to Port and Language.
                Properties.Settings.Default.hostname = (string.IsNullOrEmpty(value)) ? string.Empty : value;
            }
        }

        public string Port
        {
            get
            {
                return Properties.Settings.Default.port;
            }
            set
            {
                Properties.Settings.Default.port = (string.IsNullOrEmpty(value)) ? string.Empty : value;
            }
        }

        public bool SplitValue
        {
            get
            {
                return Properties.Settings.Default.splitvalue;
            }
            set
            {
                Properties.Settings.Default.splitvalue = value;
            }
        }

        public bool Thumbnail
        {
            get
            {
                return Properties.Settings.Default.thumbnail;
            }
            set
            {
                Properties.Settings.Default.thumbnail = value;
            }
        }

        public bool Formatting
        {
            get
            {
                return Properties.Settings.Default.formatting;
            }
            set
            {
                Properties.Settings.Default.formatting = value;
            }
        }

        public bool Frames
        {
            get
            {
                return Properties.Settings.Default.frames;
            }
            set
            {
                Properties.Settings.Default.frames = value;
            }
        }

        public bool AutoWidth
        {
            get
            {
                return Properties.Settings.Default.autowidth;
            }
            set
            {
                Properties.Settings.Default.autowidth = value;
            }
        }

        public float Scaling
        {
            get
            {
                return Properties.Settings.Default.scaling;
            }
            set
            {
                Properties.Settings.Default.scaling = value;
            }
        }

        public int GeometryDetail
        {
            get
            {
                return Properties.Settings.Default.geometrydetail;
            }
            set
            {
                Properties.Settings.Default.geometrydetail = value;
            }
        }

        public bool ShowProgress
        {
            get
            {
                return Properties.Settings.Default.showprogress;
            }
            set
            {
                Properties.Settings.Default.showprogress = value;
            }
        }

        public bool ManualLanguage
        {
            get
            {
                return Properties.Settings.Default.manuallanguage;
            }
            set
            {
                Properties.Settings.Default.manuallanguage = value;
            }
        }

        public string Language
        {
            get
            {
                return Properties.Settings.Default.language;
            }
            set
            {
                Properties.Settings.Default.language = (string.IsNullOrEmpty(value)) ? string.Empty : value;
            }
        }

        public bool OverWriteCheck
        {
            get
            {
                return Properties.Settings.Default.overwritecheck;
            }
            set
            {
                Properties.Settings.Default.overwritecheck = value;
            }
        }

        public bool RememberPassword
        {
            get
            {
                return Properties.Settings.Default.rememberPassword;
            }
            set
            {
                Properties.Settings.Default.rememberPassword = value;
            }
        }

        /// <summary>
        /// Gets or sets login user name
        /// </summary>
        public string Username
        {
            get
            {
                // Stored in the user settings like any other value and persisted by Save.
                return Properties.Settings.Default.username;
            }
            set
            {
                Properties.Settings.Default.username = value;
            }
        }

        /// <summary>
        /// Gets or sets login password
        /// </summary>
        public string Password
        {
            get
            {
                return Properties.Settings.Default.password;
            }
            set
            {
                Properties.Settings.Default.password = value;
            }
        }

        /// <summary>
        /// Know the language Id that the user has selected in Excel
        /// </summary>
        public int LanguageId
        {
            get
            {
                // Reads Excel's user interface language, not the Language setting above, so the
                // two can differ when ManualLanguage is set.
                return Globals.ThisAddIn.Application.LanguageSettings.LanguageID[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI];
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether Microsoft® Excel® displays alerts and messages while a macro is running.
        /// </summary>
        /// <value><c>true</c> if Excel displays alerts and messages while a macro is running; otherwise, <c>false</c>.</value>
        public bool DisplayAlerts
        {
            get
            {
                return Globals.ThisAddIn.Application.DisplayAlerts;
            }
            set
            {
                Globals.ThisAddIn.Application.DisplayAlerts = value;
            }
        }

        /// <summary>
        /// Gets or sets the text for the status bar.
        /// </summary>
        /// <value>The text for the status bar.</value>
        public string StatusBar
        {
            get
            {
                // The "as string" cast yields null when Excel reports a non-string status bar
                // value.
                return Globals.ThisAddIn.Application.StatusBar as string;
            }
            set
            {
                // Null becomes an empty string before it reaches Excel.
                Globals.ThisAddIn.Application.StatusBar = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Get or sets the Ranges container of the SelectedParameterUpdateRanges setting from the user config file
        /// </summary>
        public StringCollection SelectedParameterUpdateRanges
        {
            get
            {
                // The returned collection is the live settings object, so changes made to it in
                // place are persisted by Save without calling the setter.
                return Properties.Settings.Default.SelectedParameterUpdateRanges;
            }
            set
            {
                Properties.Settings.Default.SelectedParameterUpdateRanges = value;
            }
        }

        /// <summary>
        /// Get or sets the Ranges container of the SelectedVariablesUpdateRanges setting from the user config file
        /// </summary>
        public StringCollection SelectedVariablesUpdateRanges
        {
            get
            {
                return Properties.Settings.Default.SelectedVariablesUpdateRanges;
            }
            set
            {
                Properties.Settings.Default.SelectedVariablesUpdateRanges = value;
            }
        }

        /// <summary>
        /// Gets or sets if the worksheets check for updates in the parameters automatically or not.
        /// </summary>
        public bool AutomaticParameterUpdate
        {
            get
            {
                return Properties.Settings.Default.AutomaticParameterUpdate;
            }

            set
            {
                Properties.Settings.Default.AutomaticParameterUpdate = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the Tip of the Day is to be shown when LiveLink™ for Excel® is first opened or not.
        /// </summary>
        /// <value><c>true</c> if the Tip of the Day is to be shown; otherwise, <c>false</c>.</value>
        public bool ShowStartUpWindow
        {
            get
            {
                return Properties.Settings.Default.ShowStartupWindow;
            }
            set
            {
                Properties.Settings.Default.ShowStartupWindow = value;
            }
        }


        public string ExcelListSeparator
        {
            get { return (string)International(Microsoft.Office.Interop.Excel.XlApplicationInternational.xlListSeparator); }
        }

        public string ExcelDecimalPointSeparator
        {
            get { return (string)International(Microsoft.Office.Interop.Excel.XlApplicationInternational.xlDecimalSeparator); }
        }

        public double? ExcelCountryCode
        {
            get { return System.Convert.ToDouble(International(Microsoft.Office.Interop.Excel.XlApplicationInternational.xlCountryCode)); }
        }

        public double? ExcelCountrySetting
        {
            get { return System.Convert.ToDouble(International(Microsoft.Office.Interop.Excel.XlApplicationInternational.xlCountrySetting)); }
        }

            public bool? ExcelNonEnglishFunctions
        {
            get { return (bool)International(Microsoft.Office.Interop.Excel.XlApplicationInternational.xlNonEnglishFunctions); }
        }

        /// <summary>
        /// Excel's value of the international setting; Excel's own values, read only.
        /// </summary>
        private static object International(Microsoft.Office.Interop.Excel.XlApplicationInternational index)
        {
            return Globals.ThisAddIn.Application.International[index];
        }
    }
}
