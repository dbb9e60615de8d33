/*
 * Hosts an ExpressionTreeFilterView in a resizable popup and hands keyboard focus back to a chosen
 * element when it closes. A caller sets the return address, then ShowExpressionTreePopup fills the
 * filter view from a menu, points the tree's action arguments at that element and opens the popup
 * with focus in the edit field. Escape closes it, and on close focus returns to the return address
 * while a text box keeps its selection; the address is then cleared, so it has to be set again
 * before the next opening.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Rennetor.NData;
using RallaVik;
using MineLia.Util;

namespace IxteTia.Controls
{
    /// <summary>
    /// Interaction logic for ExpressionTreePopup.xaml
    /// </summary>
    public partial class ExpressionTreePopup : UserControl
    {
        /// <summary>
        /// Localized hint text, loaded once and shared by all instances.
        /// </summary>
        static string hintText = null;

        public FrameworkElement ReturnAddress { get; private set; }

        public ExpressionTreePopup(NWidgetToWpf widgetFactory)
        {
            InitializeComponent();
            ExpressionTreeFilterView.SetWidgetFactory(widgetFactory);
        }

        public void AttachButton(Control button)
        {
            ExpressionTreePopupGrid.Children.Add(button);
        }

        static void InitLocalizedStrings()
        {
            if (hintText == null) {
                hintText = FlLocale.getString("Double-click_or_press_Enter_to_add_selected_expression");
            }
        }

        /// <summary>
        /// A non-null element is also marked with the RETURNING widget transition.
        /// </summary>
        public void SetReturnAddress(FrameworkElement returnAddress)
        {
            this.ReturnAddress = returnAddress;
            if (returnAddress != null) {
                AttachedProperties.SetWidgetTransition(ReturnAddress, AttachedProperties.WidgetTransition.RETURNING);
            }
        }

        private void TreePopup_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape) {
                TreePopup.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The selection is read before focusing and written back afterwards so a text box ends
        /// with the selection it had; the finally block clears the address even if focusing throws.
        /// </summary>
        private void TreePopup_Closed(object sender, EventArgs e)
        {
            if (ReturnAddress != null) {
                try {
                    int selectionStart = 0;
                    int selectionLength = 0;
                    if (ReturnAddress is TextBox) {
                        TextBox textBox = ReturnAddress as TextBox;
                        selectionStart = textBox.SelectionStart;
                        selectionLength = textBox.SelectionLength;
                    }
                    System.Windows.Input.Keyboard.Focus(ReturnAddress);
                    if (ReturnAddress is TextBox) {
                        TextBox textBox = ReturnAddress as TextBox;
                        textBox.SelectionStart = selectionStart;
                        textBox.SelectionLength = selectionLength;
                    }
                } finally {
                    ReturnAddress = null;
                }
            }
        }

        public void ShowExpressionTreePopup(NMenu menu)
        {
            ExpressionTreeFilterView.SetPopup(TreePopup);
            InitLocalizedStrings();
            HintText.Text = hintText;
            ExpressionTreeFilterView.InitExpressionFilterView(menu);
            ExpressionTreeFilterView.ExpressionTree.SetTarget(ReturnAddress);
            TreePopup.IsOpen = true;
            ExpressionTreeFilterView.SetEditFocus();
        }

        /// <summary>
        /// The thumb's cursor decides which axes it resizes, and the popup never shrinks below 120
        /// wide or 80 high.
        /// </summary>
        private void PopupThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = (Thumb)sender;
            if (thumb.Cursor == Cursors.SizeWE || thumb.Cursor == Cursors.SizeNWSE) {
                TreePopup.Width = Math.Max(120.0, TreePopup.Width + e.HorizontalChange);
            }
            if (thumb.Cursor == Cursors.SizeNS || thumb.Cursor == Cursors.SizeNWSE) {
                TreePopup.Height = Math.Max(80.0, TreePopup.Height + e.VerticalChange);
            }
        }

        /// <summary>
        /// Marks left clicks inside the popup handled so they do not travel further up the element
        /// tree.
        /// </summary>
        private void TreePopup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
