/*
 * A TextBlock whose content is one Hyperlink wrapping a Run. Clicking it starts a process for URL,
 * and the hyperlink follows the block's enabled state.
 */
using System.Linq;

namespace IxteTia.Controls
{
    public class CsHyperlink : System.Windows.Controls.TextBlock
    {
        public string LinkText
        {
            get
            {
                // This reads the Run inside the first inline, so it throws if anything is inserted
                // before the hyperlink that the constructor added.
                return ((System.Windows.Documents.Run)((System.Windows.Documents.Hyperlink)Inlines.First()).Inlines.First()).Text;
            }
            set
            {
                ((System.Windows.Documents.Run)((System.Windows.Documents.Hyperlink)Inlines.First()).Inlines.First()).Text = value;
            }
        }

        public string URL { get; set; }

        public CsHyperlink(string text, string url)
        {
            URL = url;
            var hyperlink = new System.Windows.Documents.Hyperlink(new System.Windows.Documents.Run(text));
            hyperlink.Click += (s, e) =>
            {
                try
                {
                    // URL is read at click time, so later changes take effect. A null or empty URL
                    // does nothing, and a Win32Exception from starting it is ignored.
                    if (URL != null && URL.Length > 0)
                    {
                        System.Diagnostics.Process.Start(URL);
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
            };
            Inlines.Add(hyperlink);
            IsEnabledChanged += (s, e) =>
            {
                hyperlink.IsEnabled = IsEnabled;
            };
        }
    }
}
