/*
 * Shows a startup notice in a task pane: a bold title, an information message, a documentation
 * link, a "don't show again" checkbox and a close button. The control itself only reports user
 * actions: each handler calls the matching Action property if the host has set one, and
 * DoNotShowAgain exposes the checkbox state. On Load the designer's English texts are replaced
 * with localized ones when a resolver was supplied. The title panel's SizeChanged handler keeps
 * the rich text box as wide as its panel and the panel as tall as the wrapped title.
 */
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace ExcelAddIn1.CustomTaskPanes
{
    public class StartUpWindow : UserControl
    {
        #region Fields

        private readonly ILocalisationResolver _Localization;
        private readonly IConstants _Constants;

        private IContainer components;
        private CheckBox dontShowCheckBox;
        private TableLayoutPanel tableLayoutPanel1;
        private Label informationLabel;
        private FlowLayoutPanel flowLayoutPanel1;
        private LinkLabel documentationLinkLabel;
        private FlowLayoutPanel flowLayoutPanel2;
        private Button closeButton;
        private FlowLayoutPanel flowLayoutPanel3;
        private FlowLayoutPanel flowLayoutPanel4;
        private RichTextBox richTextBox1;

        #endregion /Fields

        #region Properties

        /// <summary>
        /// Setting this raises CheckedChanged when the value changes, so
        /// OnDontShowAgainCheckChanged also runs on programmatic changes.
        /// </summary>
        public bool DoNotShowAgain
        {
            get { return dontShowCheckBox.Checked; }
            set { dontShowCheckBox.Checked = value; }
        }

        /// <summary>
        /// Each action is called with no arguments; leaving one null makes the matching click do
        /// nothing.
        /// </summary>
        public Action OnCloseButtonClick { get; set; }

        public Action OnDocumentationLinkLabelClick { get; set; }

        public Action OnDontShowAgainCheckChanged { get; set; }

        #endregion /Properties

        #region Constructors

        /// <summary>
        /// Texts are not localized here but in the Load handler; without a resolver the designer
        /// texts stay.
        /// </summary>
        public StartUpWindow(ILocalisationResolver localization, IConstants constants)
        {
            InitializeComponent();
            _Constants = constants;
            _Localization = localization;
        }

        #endregion /Constructors

        #region Methods
        #region Event Handlers

        private void documentationLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OnDocumentationLinkLabelClick != null)
            {
                OnDocumentationLinkLabelClick();
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            if (OnCloseButtonClick != null)
            {
                OnCloseButtonClick();
            }
        }

        private void dontShowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (OnDontShowAgainCheckChanged != null)
            {
                OnDontShowAgainCheckChanged();
            }
        }

        private void StartUpWindow_Load(object sender, EventArgs e)
        {
            if (_Localization != null)
            {
                try
                {
                    richTextBox1.Text = $"LiveLink™ for Excel® - {_Localization.Localize("New_Location_for_File_Commands")}";

                    // Italicizes characters 10 to 12 of the title, which is "for" in the fixed
                    // prefix "LiveLink™ for Excel®", so changing that prefix moves the italic
                    // span.
                    richTextBox1.SelectionStart = 10;
                    richTextBox1.SelectionLength = 3;
                    richTextBox1.SelectionFont = new Font(richTextBox1.Font, FontStyle.Italic);

                    // "#" in the localized text is replaced by the ribbon tab caption with
                    // "RENNETOR" removed and trimmed.
                    informationLabel.Text = _Localization.Localize("The_location_of_the_commands_that_in_previous_versions_were_in_the_File_section_of_the_RENNETOR_ribbon_tab_for_example_the_commands_for_saving_and_loading_models_is_now_on_the_File_menu").Replace("#", _Constants.RibbonTabText.Replace("RENNETOR", "").Trim());
                    dontShowCheckBox.Text = _Localization.Localize("Do_not_show_this_again");
                    closeButton.Text = _Localization.Localize("Close_this_window");
                    documentationLinkLabel.Text = _Localization.Localize("You_can_read_more_about_this_here[link]");

                    // Quotes mark the link text. For "a 'here'." the first quote is at 2 and the
                    // last at 7, so the area starts at 2 with length 7-2-1=4, which covers "here"
                    // once both quotes are removed.
                    if (documentationLinkLabel.Text.Contains("'"))
                    {
                        var linkArea = new LinkArea(documentationLinkLabel.Text.IndexOf('\''), documentationLinkLabel.Text.LastIndexOf('\'') - documentationLinkLabel.Text.IndexOf('\'') - 1);
                        documentationLinkLabel.Text = documentationLinkLabel.Text.Replace("'", "");
                        documentationLinkLabel.LinkArea = linkArea;
                    }
                }
                catch (Exception ex)
                {
                    // A failure is only written to debug output, and any text not yet assigned
                    // keeps its designer value.
                    System.Diagnostics.Debug.WriteLine(ex);
                }
            }
        }
        #endregion /Event Handlers

        /// <summary>
        /// Resizing the panel in UpdateTitleHeight raises this event again, but by then the widths
        /// match, so the width check ends the cycle.
        /// </summary>
        private void flowLayoutPanel4_SizeChanged(object sender, EventArgs e)
        {
            var textBoxSize = richTextBox1.Size;

            if (textBoxSize.Width != flowLayoutPanel4.Size.Width)
            {
                richTextBox1.Size = flowLayoutPanel4.Size;
                UpdateTitleHeight();
            }
        }

        /// <summary>
        /// A requested height of 0 leaves height unconstrained, so the preferred size is the height
        /// of the title wrapped at its current width.
        /// </summary>
        internal void UpdateTitleHeight()
        {
            var size = richTextBox1.GetPreferredSize(new Size(richTextBox1.Width, 0));
            flowLayoutPanel4.Height = size.Height;
        }

        /// <summary>
        /// Only the components container is disposed here; the base call disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A one-column table stacks title, information, link, and checkbox with button in rows 0
        /// to 3, with the last row fixed at 22 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            dontShowCheckBox = new CheckBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            documentationLinkLabel = new LinkLabel();
            flowLayoutPanel2 = new FlowLayoutPanel();
            closeButton = new Button();
            flowLayoutPanel3 = new FlowLayoutPanel();
            informationLabel = new Label();
            flowLayoutPanel4 = new FlowLayoutPanel();
            richTextBox1 = new RichTextBox();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            flowLayoutPanel3.SuspendLayout();
            flowLayoutPanel4.SuspendLayout();
            SuspendLayout();
            // 
            // dontShowCheckBox
            // 
            dontShowCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            dontShowCheckBox.AutoSize = true;
            dontShowCheckBox.Location = new Point(3, 3);
            dontShowCheckBox.Name = "dontShowCheckBox";
            dontShowCheckBox.Size = new Size(130, 17);
            dontShowCheckBox.TabIndex = 2;
            dontShowCheckBox.Text = "Don't show this again.";
            dontShowCheckBox.UseVisualStyleBackColor = true;
            dontShowCheckBox.CheckedChanged += dontShowCheckBox_CheckedChanged;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 2);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel2, 0, 3);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel3, 0, 1);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel4, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 4;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tableLayoutPanel1.Size = new Size(770, 475);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.BackColor = SystemColors.Window;
            flowLayoutPanel1.Controls.Add(documentationLinkLabel);
            flowLayoutPanel1.Dock = DockStyle.Top;
            flowLayoutPanel1.Location = new Point(0, 95);
            flowLayoutPanel1.Margin = new Padding(0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Padding = new Padding(0, 0, 0, 10);
            flowLayoutPanel1.Size = new Size(770, 23);
            flowLayoutPanel1.TabIndex = 2;
            // 
            // documentationLinkLabel
            // 
            documentationLinkLabel.AutoSize = true;
            documentationLinkLabel.Location = new Point(3, 0);
            documentationLinkLabel.Margin = new Padding(3, 0, 0, 0);
            documentationLinkLabel.Name = "documentationLinkLabel";
            documentationLinkLabel.Size = new Size(177, 13);
            documentationLinkLabel.TabIndex = 1;
            documentationLinkLabel.TabStop = true;
            documentationLinkLabel.Text = "You can read more about this 'here'.";
            documentationLinkLabel.LinkClicked += documentationLinkLabel_LinkClicked;
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.BackColor = SystemColors.Window;
            flowLayoutPanel2.Controls.Add(dontShowCheckBox);
            flowLayoutPanel2.Controls.Add(closeButton);
            flowLayoutPanel2.Dock = DockStyle.Fill;
            flowLayoutPanel2.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel2.Location = new Point(0, 118);
            flowLayoutPanel2.Margin = new Padding(0);
            flowLayoutPanel2.MinimumSize = new Size(0, 30);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new Size(770, 357);
            flowLayoutPanel2.TabIndex = 3;
            // 
            // closeButton
            // 
            closeButton.AutoSize = true;
            closeButton.Location = new Point(3, 26);
            closeButton.Name = "closeButton";
            closeButton.Size = new Size(101, 23);
            closeButton.TabIndex = 3;
            closeButton.Text = "Close this window";
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += closeButton_Click;
            // 
            // flowLayoutPanel3
            // 
            flowLayoutPanel3.AutoSize = true;
            flowLayoutPanel3.BackColor = SystemColors.Window;
            flowLayoutPanel3.Controls.Add(informationLabel);
            flowLayoutPanel3.Dock = DockStyle.Fill;
            flowLayoutPanel3.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel3.Location = new Point(0, 40);
            flowLayoutPanel3.Margin = new Padding(0);
            flowLayoutPanel3.Name = "flowLayoutPanel3";
            flowLayoutPanel3.Size = new Size(770, 55);
            flowLayoutPanel3.TabIndex = 4;
            // 
            // informationLabel
            // 
            informationLabel.AutoSize = true;
            informationLabel.Location = new Point(3, 3);
            informationLabel.Margin = new Padding(3);
            informationLabel.MaximumSize = new Size(450, 0);
            informationLabel.Name = "informationLabel";
            informationLabel.Padding = new Padding(0, 10, 0, 0);
            informationLabel.Size = new Size(449, 49);
            informationLabel.TabIndex = 0;
            informationLabel.Text = "The location of the commands that in previous versions were in the File section of the RENNETOR ribbon tab, for example the commands for saving and loading models, is now on the File menu.";
            // 
            // flowLayoutPanel4
            // 
            flowLayoutPanel4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flowLayoutPanel4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanel4.BackColor = SystemColors.Window;
            flowLayoutPanel4.Controls.Add(richTextBox1);
            flowLayoutPanel4.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel4.Location = new Point(0, 0);
            flowLayoutPanel4.Margin = new Padding(0);
            flowLayoutPanel4.Name = "flowLayoutPanel4";
            flowLayoutPanel4.Size = new Size(770, 40);
            flowLayoutPanel4.TabIndex = 5;
            flowLayoutPanel4.WrapContents = false;
            flowLayoutPanel4.SizeChanged += flowLayoutPanel4_SizeChanged;
            // 
            // richTextBox1
            // 
            richTextBox1.BackColor = SystemColors.Window;
            richTextBox1.BorderStyle = BorderStyle.None;
            richTextBox1.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            richTextBox1.Location = new Point(3, 3);
            richTextBox1.Margin = new Padding(3, 3, 3, 0);
            richTextBox1.MinimumSize = new Size(200, 40);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.ReadOnly = true;
            richTextBox1.ScrollBars = RichTextBoxScrollBars.None;
            richTextBox1.Size = new Size(767, 40);
            richTextBox1.TabIndex = 5;
            richTextBox1.Text = "LiveLink™ for Excel® - New Location for File Commands";
            // 
            // StartUpWindow
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            Controls.Add(tableLayoutPanel1);
            Name = "StartUpWindow";
            Size = new Size(770, 475);
            Load += StartUpWindow_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            flowLayoutPanel3.ResumeLayout(false);
            flowLayoutPanel3.PerformLayout();
            flowLayoutPanel4.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion /Methods
    }
}
