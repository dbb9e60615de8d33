/*
 * Builds the dialog for collecting materials from many workbooks. It has three group boxes for the
 * template, the source folder and the output choice, each filled with one top-down panel, followed
 * by Run and Close in an outer stacked panel. A MaterialsMultipleController is created with this
 * form and the command, and five button and text events are routed to it. The properties are
 * pass-throughs that let the controller, through IMaterialsMultipleView, set captions and read or
 * fill the template fields, the property grid, the file list and the options.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// The materials-from-workbooks dialog: the template (workbook, sheet, properties), the source
    /// folder and its workbooks, the output, Run and Close.
    /// </summary>
    public class MaterialsMultipleForm : HelpBaseForm, IMaterialsMultipleView
    {
        private readonly GroupBox _Template = new GroupBox { AutoSize = true };
        private readonly GroupBox _Source = new GroupBox { AutoSize = true };
        private readonly GroupBox _Output = new GroupBox { AutoSize = true };
        private readonly Label _WorkBook = new Label { AutoSize = true };
        /// <summary>
        /// Template and sheet boxes are read-only, so their text changes only through
        /// TemplateTextBox and SheetTextBox.
        /// </summary>
        private readonly TextBox _TemplateText = new TextBox { ReadOnly = true, Width = 250 };
        private readonly Label _Sheet = new Label { AutoSize = true };
        private readonly TextBox _SheetText = new TextBox { ReadOnly = true, Width = 250 };
        private readonly Label _Properties = new Label { AutoSize = true };
        /// <summary>
        /// No blank new row is allowed, so DataGridRows returns only real entries. ReadOnly is not
        /// set, so the user can edit cells, including the keep check box.
        /// </summary>
        private readonly DataGridView _Grid = new DataGridView { Width = 300, Height = 120, AllowUserToAddRows = false, Name = "properties" };
        private readonly Label _Directory = new Label { AutoSize = true };
        private readonly TextBox _DirectoryText = new TextBox { Width = 250, Name = "directory" };
        private readonly Button _Browse = new Button { Text = "...", AutoSize = true, Name = "browse" };
        private readonly CheckBox _Subdirectories = new CheckBox { AutoSize = true, Name = "subdirectories" };
        private readonly Label _Files = new Label { AutoSize = true };
        private readonly ListBox _FilesList = new ListBox { Width = 300, Height = 120, Name = "files" };
        private readonly Button _Update = new Button { AutoSize = true, Name = "update" };
        private readonly Button _Open = new Button { AutoSize = true, Name = "open" };
        /// <summary>
        /// Both radio buttons sit in the same output panel, so they exclude each other; New starts
        /// checked.
        /// </summary>
        private readonly RadioButton _New = new RadioButton { AutoSize = true, Checked = true, Name = "new" };
        private readonly RadioButton _Append = new RadioButton { AutoSize = true, Name = "append" };
        private readonly Button _Run = new Button { AutoSize = true, Name = "run" };
        private readonly Button _Close = new Button { AutoSize = true, DialogResult = DialogResult.Cancel, Name = "close" };

        public MaterialsMultipleForm(ICommand command) : base("llexcelribbon_materials_multiple")
        {
            // Columns are name, range and a check box column named keep. The header properties
            // below address them by position 0, 1 and 2, so this order must not change.
            _Grid.Columns.Add("name", string.Empty);
            _Grid.Columns.Add("range", string.Empty);
            _Grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "keep" });
            Fill(_Template, _WorkBook, _TemplateText, _Sheet, _SheetText, _Properties, _Grid);
            Fill(_Source, _Directory, _DirectoryText, _Browse, _Subdirectories, _Files, _FilesList, _Update, _Open);
            Fill(_Output, _New, _Append);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            panel.Controls.AddRange(new Control[] { _Template, _Source, _Output, _Run, _Close });
            Controls.Add(panel);
            AutoSize = true;
            CancelButton = _Close;

            // Events are attached after the controller is constructed, so settings it makes during
            // construction do not call its own handlers.
            var controller = new MaterialsMultipleController(this, command);
            _Browse.Click += (s, e) => controller.OnBrowseButtonClick();
            _DirectoryText.TextChanged += (s, e) => controller.OnDirectoryTextBoxTextChanged();
            // Update reuses the directory text handler, so clicking it reruns the same handling as
            // editing the folder path.
            _Update.Click += (s, e) => controller.OnDirectoryTextBoxTextChanged();
            _Open.Click += (s, e) => controller.OnOpenButtonClick();
            _Run.Click += (s, e) => controller.OnNewButtonClick();
        }

        /// <summary>
        /// Adds one docked, auto-sized top-down panel with the controls to the group box.
        /// </summary>
        private static void Fill(GroupBox box, params Control[] controls)
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.TopDown };
            flow.Controls.AddRange(controls);
            box.Controls.Add(flow);
        }

        public string Title { get { return Text; } set { Text = value; } }
        public Icon FormIcon { get { return Icon; } set { Icon = value; } }
        public string TemplateGroupBox { get { return _Template.Text; } set { _Template.Text = value; } }
        public string WorkBookLabel { get { return _WorkBook.Text; } set { _WorkBook.Text = value; } }
        public string SheetLabel { get { return _Sheet.Text; } set { _Sheet.Text = value; } }
        public string PropertiesLabel { get { return _Properties.Text; } set { _Properties.Text = value; } }
        public string NameDataGridViewColumnHeader { get { return _Grid.Columns[0].HeaderText; } set { _Grid.Columns[0].HeaderText = value; } }
        public string RangeDataGridViewColumnHeader { get { return _Grid.Columns[1].HeaderText; } set { _Grid.Columns[1].HeaderText = value; } }
        public string KeepDataGridViewColumnHeader { get { return _Grid.Columns[2].HeaderText; } set { _Grid.Columns[2].HeaderText = value; } }
        public string SourceGroupBox { get { return _Source.Text; } set { _Source.Text = value; } }
        public string DirectoryLabel { get { return _Directory.Text; } set { _Directory.Text = value; } }
        public string SubdirectoryCheckBox { get { return _Subdirectories.Text; } set { _Subdirectories.Text = value; } }
        public bool SubdirectoryCheckBoxChecked { get { return _Subdirectories.Checked; } set { _Subdirectories.Checked = value; } }
        public string FilesLabel { get { return _Files.Text; } set { _Files.Text = value; } }
        public string UpdateFilesButton { get { return _Update.Text; } set { _Update.Text = value; } }
        public string OpenButton { get { return _Open.Text; } set { _Open.Text = value; } }
        public string OutputGroupBox { get { return _Output.Text; } set { _Output.Text = value; } }
        public string NewRadioButton { get { return _New.Text; } set { _New.Text = value; } }
        public string AppendRadioButton { get { return _Append.Text; } set { _Append.Text = value; } }
        public string RunButton { get { return _Run.Text; } set { _Run.Text = value; } }
        public string CloseButton { get { return _Close.Text; } set { _Close.Text = value; } }
        /// <summary>
        /// -1 clears the selection; an index past the last item makes the list box throw.
        /// </summary>
        public int FilesListSelected { get { return _FilesList.SelectedIndex; } set { _FilesList.SelectedIndex = value; } }
        /// <summary>
        /// The getter copies the items into a new array and casts each to string, as SetFiles adds
        /// them.
        /// </summary>
        public string[] FilesList { get { return _FilesList.Items.Cast<string>().ToArray(); } set { SetFiles(value); } }
        /// <summary>
        /// Replaces the list's entries with the given ones.
        /// </summary>
        public string[] FilesListClear { get { return FilesList; } set { SetFiles(value); } }
        public Font FilesListFont { get { return _FilesList.Font; } }
        public int FilesListWidth { get { return _FilesList.Width; } }
        /// <summary>
        /// Assigning a different path raises TextChanged and so reaches the controller's directory
        /// handler.
        /// </summary>
        public string DirectoryTextBox { get { return _DirectoryText.Text; } set { _DirectoryText.Text = value; } }
        public string TemplateTextBox { get { return _TemplateText.Text; } set { _TemplateText.Text = value; } }
        public string SheetTextBox { get { return _SheetText.Text; } set { _SheetText.Text = value; } }
        public List<object[]> DataGridRows
        {
            // Reads every row into an object array of its cell values in column order, so each
            // entry holds name, range and keep.
            get { return _Grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value).ToArray()).ToList(); }
            set
            {
                // Clears the grid and adds each array as one row, its values filling the columns
                // from the left.
                _Grid.Rows.Clear();
                foreach (var row in value)
                {
                    _Grid.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Clears then refills the list, so any selection is lost and FilesListSelected reads -1
        /// afterwards.
        /// </summary>
        private void SetFiles(string[] files)
        {
            _FilesList.Items.Clear();
            _FilesList.Items.AddRange(files);
        }
    }
}
