using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Rennetor.LiveLink.Excel.Core.Interfaces;


namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Passive view for particle evaluation. It only moves text and state between controls and the
    /// IParticlesView members, and forwards user actions to ParticlesFormController.
    /// </summary>
    public class ParticlesForm : HelpBaseForm, IParticlesView
    {
        private readonly ParticlesFormController _Controller;
        private System.ComponentModel.IContainer components;
        private Label label3;
        private ComboBox comboBox_dataset;
        private TextBox text_expr;
        private Button button_ok;
        private Button button_cancel;
        private GroupBox groupBox1;
        private CheckBox check_expr;
        private CheckBox check_vel;
        private CheckBox check_pos;
        private Label label1;
        private TextBox text_size;
        private GroupBox groupBox2;
        private TextBox text_n;
        private Label label2;
        private ListBox timesListBox;
        private GroupBox dataGroupBox;
        private Label timesLabel;
        private readonly IExcelAddinSettings _Settings = new ExcelAddinSettings();

        public ParticlesForm(ICommand command)
            : base("llexcelribbon_particleevaluation")
        {
            // Checked before any control is built, so a null command never leaves a half-made
            // dialog.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Controls must exist before the controller is made, because the controller gets this
            // view and may read or set its properties at once.
            InitializeComponent();
            // Events raised while the controller's constructor runs arrive before _Controller is
            // assigned. That is why every handler checks it for null.
            _Controller = new ParticlesFormController(this, command);
        }

        #region View_Dependent_Properties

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
        /// <value>The cancel button name.</value>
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
        /// Gets or sets the evaluate group box label.
        /// </summary>
        /// <value>The evaluate group box label.</value>
        public string EvaluateGroupBox
        {
            get
            {
                return groupBox1.Text;
            }
            set
            {
                groupBox1.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the limit group box label.
        /// </summary>
        /// <value>The limit group box label.</value>
        public string LimitGroupBox
        {
            get
            {
                return groupBox2.Text;
            }
            set
            {
                groupBox2.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the information label.
        /// </summary>
        /// <value>The information label.</value>
        public string InfoLabel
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
        /// Gets or sets the particle number label.
        /// </summary>
        /// <value>The particle number label.</value>
        public string ParticleNumberLabel
        {
            get
            {
                return label2.Text;
            }
            set
            {
                label2.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the data set label.
        /// </summary>
        /// <value>The data set label.</value>
        public string DataSetLabel
        {
            get
            {
                return label3.Text;
            }
            set
            {
                label3.Text = value ?? string.Empty;
            }
        }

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
        /// Gets or sets a value indicating whether to display particle times.
        /// </summary>
        /// <value><c>true</c> if particle times are displayed; otherwise, <c>false</c>.</value>
        public bool ShowParticleTimes
        {
            get
            {
                return timesListBox.Enabled;
            }
            set
            {
                timesListBox.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the particle times text (list of times).
        /// </summary>
        /// <value>The particle times.</value>
        public string ParticleTimesText
        {
            get { return timesLabel.Text; }
            set { timesLabel.Text = value; }
        }

        /// <summary>
        /// Gets or sets the label for the data group box.
        /// </summary>
        /// <value>The data group box label.</value>
        public string DataLabel
        {
            get { return dataGroupBox.Text; }
            set { dataGroupBox.Text = value; }
        }

        #endregion // View_Dependent_Properties

        #region Model_Dependent_Properties

        /// <summary>
        /// Gets or sets the data set combo box.
        /// </summary>
        /// <value>The data set combo box.</value>
        public string[] DataSetComboBox
        {
            get
            {
                return comboBox_dataset.Items.Cast<string>().ToArray();
            }
            set
            {
                // An empty array is ignored, and the current items stay.
                if (value.Length > 0)
                {
                    // BeginUpdate/EndUpdate stop the combo box from repainting for each added
                    // item.
                    comboBox_dataset.BeginUpdate();
                    // Clearing also drops the selection, so set DataSetSelected after this.
                    comboBox_dataset.Items.Clear();
                    comboBox_dataset.Items.AddRange(value);
                    comboBox_dataset.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected data set.
        /// </summary>
        /// <value>The data set index.</value>
        public int DataSetSelected
        {
            get
            {
                return comboBox_dataset.SelectedIndex;
            }
            set
            {
                // -1 is accepted and clears the selection. Other out-of-range values are silently
                // ignored. A change of index raises SelectedIndexChanged, which reaches the
                // controller.
                if (value >= -1 && value < comboBox_dataset.Items.Count)
                {
                    comboBox_dataset.SelectedIndex = value; // datasets
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data set combo box is enabled.
        /// </summary>
        /// <value><c>true</c> if data set combo box is enabled; otherwise, <c>false</c>.</value>
        public bool DataSetEnabled
        {
            get
            {
                return comboBox_dataset.Enabled;
            }
            set
            {
                comboBox_dataset.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the total number of particles text.
        /// </summary>
        /// <value>The total number of particles text.</value>
        public string ParticlesTotalText
        {
            get
            {
                return text_size.Text;
            }
            set
            {
                text_size.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the total number of particles.
        /// </summary>
        /// <value>The total number of particles.</value>
        public int ParticlesTotal { get; set; }

        /// <summary>
        /// Gets or sets the expression text.
        /// </summary>
        /// <value>The expression text.</value>
        public string ExpressionText
        {
            get
            {
                return text_expr.Text;
            }
            set
            {
                text_expr.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the expression is enabled.
        /// </summary>
        /// <value><c>true</c> if expression is enabled; otherwise, <c>false</c>.</value>
        public bool ExpressionEnabled
        {
            get
            {
                return text_expr.Enabled;
            }
            set
            {
                text_expr.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the particles evaluation limit text.
        /// </summary>
        /// <value>The particles evaluation limit text.</value>
        public string ParticlesEvaluationLimit
        {
            get
            {
                return text_n.Text;
            }
            set
            {
                text_n.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the check position label.
        /// </summary>
        /// <value>The check position label.</value>
        public string CheckPosition
        {
            get
            {
                return check_pos.Text;
            }
            set
            {
                check_pos.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether position is checked.
        /// </summary>
        /// <value><c>true</c> if position is checked; otherwise, <c>false</c>.</value>
        public bool PositionChecked
        {
            get { return check_pos.Checked; }
            set { check_pos.Checked = value; }
        }

        /// <summary>
        /// Gets or sets the check velocity label.
        /// </summary>
        /// <value>The check velocity label.</value>
        public string CheckVelocity
        {
            get
            {
                return check_vel.Text;
            }
            set
            {
                check_vel.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether velocity is checked.
        /// </summary>
        /// <value><c>true</c> if velocity is checked; otherwise, <c>false</c>.</value>
        public bool VelocityChecked
        {
            get { return check_vel.Checked; }
            set { check_vel.Checked = value; }
        }

        /// <summary>
        /// Gets or sets the check expression label.
        /// </summary>
        /// <value>The check expression label.</value>
        public string CheckExpression
        {
            get
            {
                return check_expr.Text;
            }
            set
            {
                check_expr.Text = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether expression is checked.
        /// </summary>
        /// <value><c>true</c> if expression is checked; otherwise, <c>false</c>.</value>
        public bool ExpressionChecked
        {
            get { return check_expr.Checked; }
            set { check_expr.Checked = value; }
        }

        /// <summary>
        /// Gets or sets the particle times list box.
        /// </summary>
        /// <value>The particle times list.</value>
        public string[] ParticleTimes
        {
            get
            {
                // CopyTo into a string array needs every item to be a string. The setter only ever
                // adds strings.
                var particleTimes = new string[timesListBox.Items.Count];
                timesListBox.Items.CopyTo(particleTimes, 0);

                return particleTimes;
            }
            set
            {
                // Replacing the items also drops the selection, so set SelectedParticleTimes
                // afterwards.
                timesListBox.Items.Clear();
                timesListBox.Items.AddRange(value);
            }
        }

        /// <summary>
        /// Gets or sets the selected particle times.
        /// </summary>
        /// <value>The selected particle times.</value>
        public string[] SelectedParticleTimes
        {
            get
            {
                var selection = new string[timesListBox.SelectedItems.Count];
                timesListBox.SelectedItems.CopyTo(selection, 0);

                return selection;
            }
            set
            {

                // The old selection is cleared first, so only the given values stay selected.
                // Several items can be selected because timesListBox uses MultiExtended selection.
                timesListBox.SelectedItems.Clear();
                foreach (string str in value)
                {
                    timesListBox.SelectedItems.Add(str);
                }


            }
        }

        #endregion // Model_Dependent_Properties

        #region Events

        /// <summary>
        /// Notifies the controller and closes the dialog with OK.
        /// </summary>
        private void button_ok_Click(object sender, EventArgs e)
        {
            // The controller reads the view's values here, before the form closes. Keep this call
            // ahead of Close.
            if (_Controller != null)
            {
                _Controller.OnOkClick();
            }

            // Set in code because button_ok has no DialogResult of its own, unlike button_cancel.
            // A modal dialog closes on this alone; Close also covers a modeless one.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Closes the dialog with Cancel.
        /// </summary>
        private void button_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Sets the location of the dialog.
        /// </summary>
        private void Particles_Load(object sender, EventArgs e)
        {
            // Point(-1, -1) means no stored location
            Point point = _Settings.DialogLocation;
            // Only the exact pair (-1, -1) is the "none stored" marker. For example, (-1, 200) is
            // still treated as a real position.
            if ((point.X == -1) && (point.Y == -1))
            {
                return;
            }

            // Only the top-left corner is tested against the whole virtual screen (all monitors).
            // A position left over from a monitor that is gone is dropped, and the default
            // placement is kept.
            if (!SystemInformation.VirtualScreen.Contains(point))
            {
                return;
            }

            Location = point;
        }

        /// <summary>
        /// Saves the location of the dialog in settings.
        /// </summary>
        private void Particles_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on every close, Cancel included. The Sweep dialog reads and writes the same
            // DialogLocation setting, so the dialog closed last decides where the other opens.
            _Settings.DialogLocation = Location;
            _Settings.Save();
        }

        /// <summary>
        /// Process change in particle set.
        /// </summary>
        private void comboBox_dataset_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Controller != null)
            {
                // A different data set changes which times and totals apply, so the controller
                // refreshes the view.
                _Controller.OnParticlesDatasetChanged();
            }
        }

        /// <summary>
        /// Notifies the controller that the expression checkbox has changed.
        /// </summary>
        private void check_expr_CheckedChanged(object sender, EventArgs e)
        {
            if (_Controller != null)
            {
                // The controller decides whether the expression text box is usable, through
                // ExpressionEnabled.
                _Controller.OnExpressionChecked();
            }
        }
        #endregion // Events

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null here because the designer code creates no container
            // components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. AcceptButton makes Enter run button_ok_Click, and CancelButton makes
        /// Esc run button_cancel_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParticlesForm));
            this.label3 = new Label();
            this.comboBox_dataset = new ComboBox();
            this.text_expr = new TextBox();
            this.button_ok = new Button();
            this.button_cancel = new Button();
            this.groupBox1 = new GroupBox();
            this.check_expr = new CheckBox();
            this.check_vel = new CheckBox();
            this.check_pos = new CheckBox();
            this.label1 = new Label();
            this.text_size = new TextBox();
            this.groupBox2 = new GroupBox();
            this.text_n = new TextBox();
            this.label2 = new Label();
            this.timesListBox = new ListBox();
            this.dataGroupBox = new GroupBox();
            this.timesLabel = new Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.dataGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(15, 29);
            this.label3.Name = "label3";
            this.label3.Size = new Size(50, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Data set:";
            // 
            // comboBox_dataset
            // 
            this.comboBox_dataset.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_dataset.FormattingEnabled = true;
            this.comboBox_dataset.Location = new Point(114, 26);
            this.comboBox_dataset.Name = "comboBox_dataset";
            this.comboBox_dataset.Size = new Size(203, 21);
            this.comboBox_dataset.TabIndex = 9;
            this.comboBox_dataset.SelectedIndexChanged += new EventHandler(this.comboBox_dataset_SelectedIndexChanged);
            // 
            // text_expr
            // 
            this.text_expr.Location = new Point(156, 63);
            this.text_expr.Name = "text_expr";
            this.text_expr.Size = new Size(150, 20);
            this.text_expr.TabIndex = 12;
            // 
            // button_ok
            // 
            this.button_ok.AutoSize = true;
            this.button_ok.Location = new Point(167, 447);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new Size(75, 23);
            this.button_ok.TabIndex = 15;
            this.button_ok.Text = "OK";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new EventHandler(this.button_ok_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.AutoSize = true;
            this.button_cancel.DialogResult = DialogResult.Cancel;
            this.button_cancel.Location = new Point(248, 447);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new Size(75, 23);
            this.button_cancel.TabIndex = 16;
            this.button_cancel.Text = "Cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new EventHandler(this.button_cancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.check_expr);
            this.groupBox1.Controls.Add(this.check_vel);
            this.groupBox1.Controls.Add(this.check_pos);
            this.groupBox1.Controls.Add(this.text_expr);
            this.groupBox1.Location = new Point(11, 269);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(312, 98);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Evaluate";
            // 
            // check_expr
            // 
            this.check_expr.AutoSize = true;
            this.check_expr.Location = new Point(6, 65);
            this.check_expr.Name = "check_expr";
            this.check_expr.Size = new Size(80, 17);
            this.check_expr.TabIndex = 13;
            this.check_expr.Text = "Expression:";
            this.check_expr.UseVisualStyleBackColor = true;
            this.check_expr.CheckedChanged += new EventHandler(this.check_expr_CheckedChanged);
            // 
            // check_vel
            // 
            this.check_vel.AutoSize = true;
            this.check_vel.Location = new Point(6, 42);
            this.check_vel.Name = "check_vel";
            this.check_vel.Size = new Size(63, 17);
            this.check_vel.TabIndex = 13;
            this.check_vel.Text = "Velocity";
            this.check_vel.UseVisualStyleBackColor = true;
            // 
            // check_pos
            // 
            this.check_pos.AutoSize = true;
            this.check_pos.Location = new Point(6, 19);
            this.check_pos.Name = "check_pos";
            this.check_pos.Size = new Size(63, 17);
            this.check_pos.TabIndex = 13;
            this.check_pos.Text = "Position";
            this.check_pos.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(15, 56);
            this.label1.Name = "label1";
            this.label1.Size = new Size(28, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Info:";
            // 
            // text_size
            // 
            this.text_size.Enabled = false;
            this.text_size.Location = new Point(114, 53);
            this.text_size.Name = "text_size";
            this.text_size.Size = new Size(203, 20);
            this.text_size.TabIndex = 24;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.text_n);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new Point(11, 373);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(312, 46);
            this.groupBox2.TabIndex = 25;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Limit";
            // 
            // text_n
            // 
            this.text_n.Location = new Point(153, 13);
            this.text_n.Name = "text_n";
            this.text_n.Size = new Size(150, 20);
            this.text_n.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 16);
            this.label2.Name = "label2";
            this.label2.Size = new Size(101, 13);
            this.label2.TabIndex = 26;
            this.label2.Text = "Number of particles:";
            // 
            // timesListBox
            // 
            this.timesListBox.FormattingEnabled = true;
            this.timesListBox.Location = new Point(9, 32);
            this.timesListBox.Name = "timesListBox";
            this.timesListBox.SelectionMode = SelectionMode.MultiExtended;
            this.timesListBox.Size = new Size(297, 134);
            this.timesListBox.TabIndex = 27;
            // 
            // dataGroupBox
            // 
            this.dataGroupBox.Controls.Add(this.timesListBox);
            this.dataGroupBox.Controls.Add(this.timesLabel);
            this.dataGroupBox.Location = new Point(11, 82);
            this.dataGroupBox.Name = "dataGroupBox";
            this.dataGroupBox.Size = new Size(312, 181);
            this.dataGroupBox.TabIndex = 26;
            this.dataGroupBox.TabStop = false;
            this.dataGroupBox.Text = "Data";
            // 
            // timesLabel
            // 
            this.timesLabel.AutoSize = true;
            this.timesLabel.Location = new Point(6, 16);
            this.timesLabel.Name = "timesLabel";
            this.timesLabel.Size = new Size(38, 13);
            this.timesLabel.TabIndex = 0;
            this.timesLabel.Text = "Times:";
            // 
            // ParticlesForm
            // 
            this.AcceptButton = this.button_ok;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ClientSize = new Size(336, 482);
            this.Controls.Add(this.dataGroupBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.text_size);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBox_dataset);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ParticlesForm";
            this.Text = "Particles";
            this.FormClosing += new FormClosingEventHandler(this.Particles_FormClosing);
            this.Load += new EventHandler(this.Particles_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.dataGroupBox.ResumeLayout(false);
            this.dataGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
