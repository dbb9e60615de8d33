/*
 * Shows the selector's derived value names in a list, labelled and configured from a
 * DerivedValuesSelector. It preselects the entry whose tag matches the one stored in the dialog
 * properties; names and tags are parallel arrays, matched by index. On OK the chosen index goes
 * back to the selector and its tag is saved into the dialog properties, so the next opening starts
 * on that entry.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Chooses the derived value to evaluate; OK writes its tag into the selector's properties.
    /// </summary>
    public class DerivedValuesForm : HelpBaseForm, IDerivedValuesView
    {
        private readonly Label _Label = new Label { AutoSize = true };
        private readonly ListBox _Names = new ListBox { Width = 300, Height = 200, Name = "names" };
        private readonly Button _Ok = new Button { DialogResult = DialogResult.OK, Name = "ok" };
        private readonly Button _Cancel = new Button { DialogResult = DialogResult.Cancel, Name = "cancel" };

        public DerivedValuesForm(DerivedValuesSelector selector) : base("llexcelribbon_derivedvalues")
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { _Label, _Names, _Ok, _Cancel });
            Controls.Add(panel);
            AutoSize = true;
            AcceptButton = _Ok;
            CancelButton = _Cancel;

            Title = selector.Title;
            FormIcon = selector.FormIcon;
            OkButton = selector.OkButton;
            CancelButtonText = selector.CancelButtonText;
            DerivedValuesLabel = selector.DerivedValuesLabel;
            // Set before the names are loaded; in a multiple selection mode
            // NamesListSelectedSingle gives only the first selected index.
            NamesListSelectionMode = selector.NamesListSelectionMode;
            NamesList = selector.NamesList;
            TagsList = selector.TagsList;
            DialogProperties = selector.DialogProperties;
            // IndexOf gives -1 when the stored tag is not in TagsList. Example: tags a, b, c with
            // stored tag b give index 1, so the second name is preselected. The bound check also
            // covers a tag list longer than the name list.
            var index = Array.IndexOf(TagsList, DialogProperties.GetString("tag"));
            if (index >= 0 && index < _Names.Items.Count)
            {
                _Names.SelectedIndex = index;
            }
            _Ok.Click += (s, e) =>
            {
                selector.NamesListSelectedSingle = NamesListSelectedSingle;
                // With nothing selected the index is -1 and the stored tag is left as it was.
                if (NamesListSelectedSingle >= 0)
                {
                    DialogProperties.Set("tag", TagsList[NamesListSelectedSingle]);
                }
            };
        }

        public string Title { get { return Text; } set { Text = value; } }
        public Icon FormIcon { get { return Icon; } set { Icon = value; } }
        public string OkButton { get { return _Ok.Text; } set { _Ok.Text = value; } }
        public string CancelButtonText { get { return _Cancel.Text; } set { _Cancel.Text = value; } }
        public string DerivedValuesLabel { get { return _Label.Text; } set { _Label.Text = value; } }

        public string[] NamesList
        {
            get { return _Names.Items.Cast<string>().ToArray(); }
            set
            {
                _Names.Items.Clear();
                _Names.Items.AddRange(value);
            }
        }

        /// <summary>
        /// Plain storage, not tied to any control; each tag belongs to the name at the same index.
        /// </summary>
        public string[] TagsList { get; set; }
        public SelectionMode NamesListSelectionMode { get { return _Names.SelectionMode; } set { _Names.SelectionMode = value; } }
        public int NamesListSelectedSingle { get { return _Names.SelectedIndex; } }
        public int[] NamesListSelectedMulti { get { return _Names.SelectedIndices.Cast<int>().ToArray(); } }
        public IDialogProperties DialogProperties { get; set; }
    }
}
