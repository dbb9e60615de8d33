using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Rennetor.LiveLink.Excel.Core.Interfaces;


namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Passive view listing the parameter sweeps of a study. It forwards Update, Export and study
    /// changes to SweepController.
    /// </summary>
    public class Sweep : HelpBaseForm, ISweepView
    {
        private readonly ISweepController _SweepController; // sweep controller
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox comboBox_study;
        private Button button_cancel;
        private Button button_ok;
        private DataGridView data;
        private Button button_export;
        private readonly IExcelAddinSettings _Settings = new ExcelAddinSettings();

        /// <summary>
        /// Initializes a new instance of the <see cref="Sweep" /> class.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <exception cref="System.ArgumentNullException">command is null.</exception>
        public Sweep(ICommand command)
            : base("llexcelribbon_sweep")
        {
            // Checked before any control is built, so a null command never leaves a half-made
            // dialog.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            InitializeComponent();
            // Created after InitializeComponent because the controller gets this view and may use
            // its controls at once. Events raised during its construction see a null
            // _SweepController.
            _SweepController = new SweepController(this, command);
        }

        #region Events
        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBox_study control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void comboBox_study_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_SweepController != null)
            {
                // notify the controller
                _SweepController.OnStudyComboBoxSelectedIndexChanged();
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonOk control.
        /// Closes the dialog, thus updating the sweep parameters to the pertinent study.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void button_ok_Click(object sender, EventArgs e)
        {
            // The controller takes the grid's data before the dialog closes. Keep this call ahead
            // of Close.
            if (_SweepController != null)
            {
                // update the sweep dialog with entered data
                _SweepController.OnUpdateButtonClick();
            }

            // Set in code because button_ok has no DialogResult of its own.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the Click event of the buttonCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void button_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Handles the Click event of the button_export control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void button_export_Click(object sender, EventArgs e)
        {
            // Export leaves the dialog open, unlike Update.
            if (_SweepController != null)
            {
                _SweepController.OnExportButtonClick();
            }
        }

        /// <summary>
        /// Handles the Load event of the Sweep control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void Sweep_Load(object sender, EventArgs e)
        {
            // Point(-1, -1) means no stored location
            Point point = _Settings.DialogLocation;
            // Only the exact pair (-1, -1) is the "none stored" marker.
            if ((point.X == -1) && (point.Y == -1))
            {
                return;
            }

            // Only the top-left corner is tested against the virtual screen. A position from a
            // monitor that is gone is ignored.
            if (!SystemInformation.VirtualScreen.Contains(point))
            {
                return;
            }
            Location = point;
        }

        /// <summary>
        /// Handles the FormClosing event of the Sweep control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs" /> instance containing the event data.</param>
        private void Sweep_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on every close. This is the same DialogLocation setting that ParticlesForm
            // uses.
            _Settings.DialogLocation = Location;
            _Settings.Save();
        }
        #endregion // Events

        #region Properties
        /// <summary>
        /// Gets or sets the window title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the study label.
        /// </summary>
        /// <value>
        /// The study label.
        /// </value>
        public string StudyLabel
        {
            get
            {
                return label1.Text;
            }
            set
            {
                label1.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the export button name.
        /// </summary>
        /// <value>The export button name.</value>
        public string ExportButton
        {
            get
            {
                return button_export.Text;
            }
            set
            {
                button_export.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the OK button name.
        /// </summary>
        /// <value>The OK button name.</value>
        public string OkButton
        {
            get
            {
                return button_ok.Text;
            }
            set
            {
                button_ok.Text = value ?? string.Empty;
            }
        }

       /// <summary>
        /// Gets or sets the cancel button name.
        /// </summary>
        /// <value>
        /// The cancel button name.
        /// </value>
        public string CancelButtonText
        {
            get
            {
                return button_cancel.Text;
            }
            set
            {
                button_cancel.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the form icon.
        /// </summary>
        /// <value>The form icon.</value>
        public Icon FormIcon
        {
            get
            {
                return Icon;
            }
            set
            {
                if (value != null)
                {
                    Icon = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the sweep type column header.
        /// </summary>
        /// <value>
        /// The name of the sweep type data column.
        /// </value>
        public string SweepTypeDataColumnHeader
        {
            // The designer defines no columns; they come only from binding SweepDataList. These
            // indexes are valid only after binding, and they follow the order in which the binding
            // creates columns from SweepData.
            get { return this.data.Columns[0].HeaderText; }
            set { this.data.Columns[0].HeaderText = value; }
        }

        /// <summary>
        /// Gets or sets the name of the parameter column header.
        /// </summary>
        /// <value>
        /// The name of the parameter data column.
        /// </value>
        public string ParameterNameDataColumnHeader
        {
            get { return this.data.Columns[1].HeaderText; }
            set { this.data.Columns[1].HeaderText = value; }
        }

        /// <summary>
        /// Gets or sets the name of the parameter value list column header.
        /// </summary>
        /// <value>
        /// The name of the parameter value list column header.
        /// </value>
        public string ParameterValueListDataColumnHeader
        {
            get { return this.data.Columns[2].HeaderText; }
            set { this.data.Columns[2].HeaderText = value; }
        }

        /// <summary>
        /// Gets or sets the name of the column header of the range column.
        /// </summary>
        /// <value>
        /// The name of the column header.
        /// </value>
        public string RangeDataColumnHeader
        {
            get { return this.data.Columns[3].HeaderText; }
            set { this.data.Columns[3].HeaderText = value; }
        }

        #endregion // Properties

        #region Model_Dependent_Properties

        /// <summary>
        /// Gets or sets the study combo box.
        /// </summary>
        /// <value>The study combo box.</value>
        public string[] StudyComboBox
        {
            get
            {
                return comboBox_study.Items.Cast<string>().ToArray();
            }
            set
            {
                // A null array is ignored.
                if (value == null) 
                { 
                    return; 
                }

                comboBox_study.BeginUpdate();
                // Appends to the items already there; nothing is cleared first.
                comboBox_study.Items.AddRange(value);
                comboBox_study.EndUpdate();
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected study.
        /// </summary>
        /// <value>The index of the study.</value>
        public int StudyComboBoxSelected
        {
            get
            {
                return comboBox_study.SelectedIndex;
            }
            set
            {
                // Unlike DataSetSelected in ParticlesForm, -1 is rejected here, so this setter
                // cannot clear the selection. Out-of-range values are silently ignored.
                if (value > -1 && value < comboBox_study.Items.Count)
                {
                    comboBox_study.SelectedIndex = value; 
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the expressions.
        /// </summary>
        /// <value>The expressions.</value>
        public string Expressions
        {
            // Plain value holder; no control shows it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name header.
        /// </summary>
        /// <value>The name header text.</value>
        public string NameHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the number of rows in the data table.
        /// </summary>
        /// <value>The number of rows.</value>
        public int DataGridViewRowCount
        {
            get
            {
                // AllowUserToAddRows is off, so no blank new-row is counted. The count equals the
                // number of bound rows.
                return data.RowCount;
            }
        }

        /// <summary>
        /// Gets or sets the sweep data list.
        /// </summary>
        /// <value>The sweep data list.</value>
        public System.Collections.Generic.List<Rennetor.LiveLink.Excel.Core.SweepData> SweepDataList
        {
            get
            {
                // Returns null until a list has been bound. Any other kind of DataSource fails
                // this cast.
                return (System.Collections.Generic.List<Rennetor.LiveLink.Excel.Core.SweepData>)data.DataSource;
            }
            set
            {
                // Cell edits write into the bound SweepData objects. A List does not report its
                // own changes, so reassign it to show added or removed entries.
                data.DataSource = value;
            }
        }
        #endregion // Model_Dependent_Properties

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Esc triggers the Close button through CancelButton. No AcceptButton is
        /// set, so Enter does not run Update.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sweep));
            this.label1 = new Label();
            this.comboBox_study = new ComboBox();
            this.button_cancel = new Button();
            this.button_ok = new Button();
            this.data = new DataGridView();
            this.button_export = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.data)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(37, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Study:";
            // 
            // comboBox_study
            // 
            this.comboBox_study.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_study.FormattingEnabled = true;
            this.comboBox_study.Location = new Point(118, 12);
            this.comboBox_study.Name = "comboBox_study";
            this.comboBox_study.Size = new Size(173, 21);
            this.comboBox_study.TabIndex = 1;
            this.comboBox_study.SelectedIndexChanged += new EventHandler(this.comboBox_study_SelectedIndexChanged);
            // 
            // button_cancel
            // 
            this.button_cancel.AutoSize = true;
            this.button_cancel.DialogResult = DialogResult.Cancel;
            this.button_cancel.Location = new Point(527, 227);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new Size(87, 23);
            this.button_cancel.TabIndex = 2;
            this.button_cancel.Text = "Close";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new EventHandler(this.button_cancel_Click);
            // 
            // button_ok
            // 
            this.button_ok.AutoSize = true;
            this.button_ok.Location = new Point(434, 227);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new Size(87, 23);
            this.button_ok.TabIndex = 3;
            this.button_ok.Text = "Update";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new EventHandler(this.button_ok_Click);
            // 
            // data
            // 
            this.data.AllowUserToAddRows = false;
            this.data.AllowUserToDeleteRows = false;
            this.data.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.data.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.data.Location = new Point(15, 39);
            this.data.MultiSelect = false;
            this.data.Name = "data";
            this.data.RowHeadersVisible = false;
            this.data.ShowEditingIcon = false;
            this.data.Size = new Size(599, 182);
            this.data.TabIndex = 6;
            // 
            // button_export
            // 
            this.button_export.AutoSize = true;
            this.button_export.Location = new Point(341, 227);
            this.button_export.Name = "button_export";
            this.button_export.Size = new Size(87, 23);
            this.button_export.TabIndex = 7;
            this.button_export.Text = "Export";
            this.button_export.UseVisualStyleBackColor = true;
            this.button_export.Click += new EventHandler(this.button_export_Click);
            // 
            // Sweep
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new Size(626, 262);
            this.Controls.Add(this.button_export);
            this.Controls.Add(this.data);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.comboBox_study);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Sweep";
            this.Text = "Sweep";
            this.FormClosing += new FormClosingEventHandler(this.Sweep_FormClosing);
            this.Load += new EventHandler(this.Sweep_Load);
            ((System.ComponentModel.ISupportInitialize)(this.data)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
