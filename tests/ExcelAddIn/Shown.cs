using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tests.ApplicationsLaunching;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// Closes every dialog that a command shows unasked and keeps its text (Mono's message box
    /// keeps it in a field of its own), so that a test can say that none was shown. The given
    /// steps come first: the dialogs that the test fills as a user would.
    /// </summary>
    sealed class Shown : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        private readonly Timer _Script;

        public Shown(params Func<Form, bool>[] asked)
        {
            _Script = Ui.Script(asked.Concat(new Func<Form, bool>[] { Close, Close, Close }).ToArray());
        }

        private bool Close(Form form)
        {
            var message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            Texts.Add(form.Text + ": " + (message == null ? string.Empty : (string)message.GetValue(form)));
            form.Close();
            return true;
        }

        public void Dispose()
        {
            _Script.Dispose();
        }

        /// <summary>
        /// Mono's open or save file dialog (by its button's text) given the file and confirmed.
        /// </summary>
        public static Func<Form, bool> FileDialog(string button, string file)
        {
            // Mono's file dialog starts from what an earlier run left in its settings.
            System.IO.File.Delete(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "mwf_config"));
            return form =>
            {
                var confirm = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == button);
                if (confirm == null)
                    return false;
                form.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = file;
                confirm.PerformClick();
                return true;
            };
        }
    }
}

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The add-in's settings that shape a parameter table and its update, set for a test and put
    /// back afterwards (in memory: nothing is saved).
    /// </summary>
    sealed class TableSettings : IDisposable
    {
        private static readonly Rennetor.LiveLink.Excel.Ribbon.ExcelAddinSettings Settings = new Rennetor.LiveLink.Excel.Ribbon.ExcelAddinSettings();
        private readonly bool _Split = Settings.SplitValue, _Automatic = Settings.AutomaticParameterUpdate;

        public TableSettings(bool split, bool automatic)
        {
            Settings.SplitValue = split;
            Automatic = automatic;
        }

        public bool Automatic
        {
            set { Settings.AutomaticParameterUpdate = value; }
        }

        public void Dispose()
        {
            Settings.SplitValue = _Split;
            Settings.AutomaticParameterUpdate = _Automatic;
        }
    }
}
