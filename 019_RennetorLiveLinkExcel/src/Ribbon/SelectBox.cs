/*
 * A list-selection dialog: a list box of names with OK and Cancel stacked top-down, under a help
 * topic the caller chooses. A SelectBoxController is created with the form and the command, and
 * the view properties let it fill the list, choose single or multiple selection, and read back the
 * chosen indexes.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Chooses one or more names of a list (functions, variables).
    /// </summary>
    public class SelectBox : HelpBaseForm, ISelectBoxView
    {
        private readonly ListBox _Names = new ListBox { Width = 300, Height = 200, Name = "names" };
        private readonly Button _Ok = new Button { DialogResult = DialogResult.OK, Name = "ok" };
        private readonly Button _Cancel = new Button { DialogResult = DialogResult.Cancel, Name = "cancel" };

        public SelectBox(ICommand command, string topicMarker) : base(topicMarker)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { _Names, _Ok, _Cancel });
            Controls.Add(panel);
            AutoSize = true;
            AcceptButton = _Ok;
            CancelButton = _Cancel;
            // The controller is not stored; the form keeps no reference to it.
            new SelectBoxController(this, command);
        }

        public Icon FormIcon { get { return Icon; } set { Icon = value; } }
        public string Title { get { return Text; } set { Text = value; } }
        public string OkButton { get { return _Ok.Text; } set { _Ok.Text = value; } }
        public string CancelButtonText { get { return _Cancel.Text; } set { _Cancel.Text = value; } }

        /// <summary>
        /// Reading casts every item to string, so the list must hold only strings, which the setter
        /// ensures.
        /// </summary>
        public string[] NamesList
        {
            get { return _Names.Items.Cast<string>().ToArray(); }
            set
            {
                _Names.Items.Clear();
                _Names.Items.AddRange(value);
            }
        }

        public SelectionMode NamesListSelectionMode { get { return _Names.SelectionMode; } set { _Names.SelectionMode = value; } }
        /// <summary>
        /// −1 when nothing is selected.
        /// </summary>
        public int NamesListSelectedSingle { get { return _Names.SelectedIndex; } }
        /// <summary>
        /// Indexes into NamesList; in a single-selection mode this holds at most one entry.
        /// </summary>
        public int[] NamesListSelectedMulti { get { return _Names.SelectedIndices.Cast<int>().ToArray(); } }
    }
}
