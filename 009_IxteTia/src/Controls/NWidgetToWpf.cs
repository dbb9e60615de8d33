/*
 * Builds WPF controls from widget descriptions and places each into the given panel: text areas,
 * styled text areas, plain, password, shortcut and non-growing text fields, breadcrumb headers and
 * toolbars. Each builder copies the model's settings (editability, alignment, scrolling, size,
 * initial text) onto the new control and returns it. When AddListeners is set, focus or change
 * handlers read the WidgetPath held in the control's Tag and send a WidgetChangeCommand through
 * mainWindow.CommandManager unless that path is muted, so Tag must hold a WidgetPath by the time
 * those handlers fire. Text fields with a precision format show a short formatted value and switch
 * to the unformatted value while focused, keeping both in attached properties.
 * mainWindow.LastTextFieldMouseDown and LastTextFieldMouseUp carry state between the mouse and
 * focus handlers of all text fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MineLia.MultiTreeView;
using IxteTia.Bridge;
using IxteTia.CommandManager;
using IxteTia.Util;
using Rennetor.Command;
using Rennetor.NData;

namespace IxteTia.Controls
{
	public partial class NWidgetToWpf
    {
        /// <summary>
        /// The widget is cast to NTextArea, so passing any other widget type throws
        /// InvalidCastException here.
        /// </summary>
        public FrameworkElement AddTextArea(Panel panel, NWidget widget) {
            NTextArea textArea = (NTextArea)widget;
            TextArea textBox = new TextArea();
            textBox.MaxCharacters = textArea.MaxCharacters;
            textBox.TextAreaBox.TextAlignment = TextAlignmentHelper.getAlignment(textArea.TextAlignment);
            textBox.TextAreaBox.TextWrapping = textArea.LineWrap ? System.Windows.TextWrapping.Wrap : System.Windows.TextWrapping.NoWrap;
            // At most one of bold, italic or monospace is applied because the checks form an
            // else-if chain: bold wins over italic, and italic wins over monospace.
            if (textArea.isBold())
            {
                textBox.TextAreaBox.FontWeight = FontWeights.Bold;
            }
            else if (textArea.isItalic())
            {
                textBox.TextAreaBox.FontStyle = FontStyles.Italic;
            }
            else if (textArea.isMonoSpace())
            {
                textBox.TextAreaBox.FontFamily = new FontFamily("Courier New");
            }

            textBox.IsReadOnly = !textArea.Editable;
            // A read-only area keeps a visible caret so its text can still be navigated and
            // selected, and undo is turned off because nothing can be edited.
            textBox.TextAreaBox.IsReadOnlyCaretVisible = textBox.IsReadOnly;
            if (!textArea.Editable)
            {
                textBox.TextAreaBox.IsUndoEnabled = false;
            }
            SetSizeSettings(textBox, textArea.Width, textArea.Height, textArea);
            // FIXED and PREFERRED fill policies get an automatic vertical scrollbar whatever
            // VerticalScroll says; for other policies the VerticalScroll flag decides between Auto
            // and Disabled.
            if (widget.LayoutInfo.FillPolicy() == NLayoutInfo.SizePolicy.FIXED || widget.LayoutInfo.FillPolicy() == NLayoutInfo.SizePolicy.PREFERRED) {
                textBox.TextAreaBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            } else if (textArea.VerticalScroll) {
                textBox.TextAreaBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            } else {
                textBox.TextAreaBox.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            if (textArea.HorizontalScroll) {
                textBox.TextAreaBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            } else {
                textBox.TextAreaBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            // An editable area always shows the resizer. A read-only one shows it only when
            // ShowResizer is set, and otherwise loses its border so it reads like a label.
            if (textArea.Editable || textArea.ShowResizer) {
                textBox.IsResizerVisible = true;
            } else {
                textBox.TextAreaBox.BorderThickness = new Thickness(0);
            }
            // PreviousValue is seeded with the initial text, so the LostFocus handler below sends
            // a command only when the text really differs from what was last committed.
            textBox.PreviousValue = textArea.Text;
            textBox.TextAreaBox.Text = textArea.Text;
            // A triple-click selects the whole logical line around the caret, including its line
            // terminator, instead of the box's default selection.
            textBox.PreviewMouseDown += (s, e) => {
                if (e.ClickCount == 3) {
                    System.Windows.Controls.TextBox box = textBox.TextAreaBox;
                    int caret = box.CaretIndex;
                    string text = box.Text;
                    int lineStart = caret;
                    // Walks back until just after the previous CR or LF, or to the start of the
                    // text.
                    while (lineStart > 0 && text[lineStart - 1] != '\r' && text[lineStart - 1] != '\n') {
                        lineStart--;
                    }
                    int lineEnd = caret;
                    // Walks forward to the next CR or LF, stopping one short of the end so the
                    // last character is covered by the increment below.
                    while (lineEnd < text.Length - 1 && text[lineEnd] != '\n' && text[lineEnd] != '\r') {
                        lineEnd++;
                    }
                    // Example for "ab\r\ncd": with caret 1, lineEnd stops at index 2 ('\r'), sees
                    // "\r\n" and becomes 4, so Select(0,4) selects "ab\r\n". With caret 4, lineEnd
                    // reaches 5 (the last index) and is incremented to 6, so Select(4,2) selects
                    // "cd".
                    if (lineEnd < text.Length - 1 && text.Substring(lineEnd, 2) == "\r\n") {
                        lineEnd += 2;
                    } else {
                        lineEnd++;
                    }
                    box.Select(lineStart, lineEnd - lineStart);

                    // Marking the preview event handled keeps the box's own mouse-down handling
                    // from running and replacing this selection.
                    e.Handled = true;
                }
            };

            if (AddListeners) {
                // On focus loss the text is committed as a TEXTAREA change only if the path is not
                // muted, the area is editable and the text differs from PreviousValue.
                // PreviousValue is updated first, so a later focus loss with no edits sends
                // nothing.
                textBox.TextAreaBox.LostFocus += (s, e) => {
                    WidgetPath widgetPath = (WidgetPath)textBox.Tag;
                    String newValue = textBox.TextAreaBox.Text;
                    if (!widgetPath.IsMute && !textBox.IsReadOnly && textBox.PreviousValue != newValue) {
                        textBox.PreviousValue = newValue;
                        mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, textBox.TextAreaBox, widgetPath.PathTag, widgetPath.ViewTag,
                            WidgetChangeCommand.ChangeWidgetType.TEXTAREA, newValue));
                    }
                };
            }
            
            addToGrid(panel, textBox, widget);
            // The inner box's Tag records whether its background was copied from the outer control
            // ("ExplicitBg") or left at the default ("DefaultBg"). The MultiLineTextLabel check
            // below can overwrite it with "multiLineText".
            if (textBox.Background != null) {
                textBox.TextAreaBox.Tag = "ExplicitBg";
                textBox.TextAreaBox.Background = textBox.Background;
            } else {
                textBox.TextAreaBox.Tag = "DefaultBg";
            }
            // The colours are read from the outer control after addToGrid has run and are copied
            // onto the inner TextBox.
            if (textBox.Foreground != null) {
                textBox.TextAreaBox.Foreground = textBox.Foreground;
            }
            // Only the text decorations built by CsFont are taken from the model font here. A null
            // collection leaves the box's decorations unchanged.
            if (textArea.Font != null) {
                IxteTia.TextRenderer.CsFont font = new IxteTia.TextRenderer.CsFont(widget.Font);
                System.Windows.TextDecorationCollection decorations = font.getTextDecorations();
                if (decorations != null) {
                    textBox.TextAreaBox.TextDecorations = decorations;
                }
            }
            if (textArea.StyleTag == "MultiLineTextLabel") {
                textBox.TextAreaBox.Tag = "multiLineText";
            }
            return textBox;
        }

        /// <summary>
        /// Unlike AddTextArea, editability alone decides scrolling and sizing here. Editable boxes
        /// always get an automatic vertical scrollbar, take the model height when it is positive,
        /// and show the resizer. Read-only boxes lose their border and follow VerticalScroll.
        /// </summary>
        public FrameworkElement AddStyledTextArea(Panel panel, NWidget widget) {
            NStyledTextArea textArea = (NStyledTextArea)widget;
            StyledTextArea box = new StyledTextArea();
            System.Windows.Controls.RichTextBox tehBox = box.TextAreaBox;
            tehBox.IsReadOnly = !textArea.Editable;
            if (textArea.Editable) {
                tehBox.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
                if (textArea.Height > 0) {
                    box.Height = textArea.Height;
                }
                box.IsResizerVisible = true;
            } else {
                tehBox.BorderThickness = new Thickness(0);
                if (textArea.VerticalScroll) {
                    tehBox.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
                } else {
                    tehBox.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
                }
            }
            if (textArea.HorizontalScroll) {
                tehBox.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
            } else {
                tehBox.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            }
            box.StyleContext = textArea.StyleContext;
            // Text is bound to a TextModel through DataContext. Every PropertyChanged raised by
            // that model sends a TEXTAREA command carrying the current data.Text, rather than
            // waiting for focus loss as AddTextArea does.
            box.SetBinding(StyledTextArea.TextProperty, "Text");
            var data = new TextModel(textArea.Text);
            box.DataContext = data;
            if (AddListeners) {
                data.PropertyChanged += (s, e) => {
                    WidgetPath widgetPath = (WidgetPath)box.Tag;
                    if (!widgetPath.IsMute) {
                        mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, widgetPath.PathTag, widgetPath.ViewTag,
                            WidgetChangeCommand.ChangeWidgetType.TEXTAREA, data.Text));
                    }
                };
            }
            addToGrid(panel, box, widget);
            return box;
        }

        /// <summary>
        /// An explicit width (not -1) with FIXED or IGNORE fill becomes a fixed Width. In a dialog
        /// box the width is only a minimum, and MaxWidth is frozen at the rendered width once the
        /// box has loaded so it cannot grow afterwards. In any other case no width is set here.
        /// </summary>
        private FrameworkElement AddPasswordTextField(Panel panel, NTextField nTextBox)
        {
            System.Windows.Controls.PasswordBox textBox = new System.Windows.Controls.PasswordBox();
            if (nTextBox.Width != -1 && (nTextBox.LayoutInfo.FillPolicy() == NLayoutInfo.SizePolicy.FIXED || nTextBox.LayoutInfo.FillPolicy() == NLayoutInfo.SizePolicy.IGNORE))
            {
                textBox.Width = nTextBox.Width;
            }
            else if (forDialogBox)
            {
                if (nTextBox.Width >= 0) {
                    textBox.MinWidth = nTextBox.Width;
                }
                textBox.Loaded += (s, e) =>
                {
                    textBox.MaxWidth = textBox.ActualWidth;
                };
            }
            textBox.Password = nTextBox.Text;
            if (AddListeners)
            {
                // The password is sent on every unmuted focus loss, with no comparison against a
                // previous value.
                textBox.LostFocus += (s, e) =>
                {
                    string text = textBox.Password;
                    WidgetPath widgetPath = (WidgetPath)textBox.Tag;
                    if (!widgetPath.IsMute)
                    {
                        mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, textBox, widgetPath.PathTag, widgetPath.ViewTag,
                            WidgetChangeCommand.ChangeWidgetType.TEXTFIELD, text));
                    }
                };
            }
            addToGrid(panel, textBox, nTextBox);
            return textBox;
        }
        /// <summary>
        /// Password fields are handed off completely. Otherwise one of three controls is built:
        /// textBox is the TextBox that holds the text and receives events, and control is the
        /// element that is sized, tagged and returned. For ShortcutTextField both refer to the same
        /// object, and for NonGrowingTextBox textBox is its inner TextField.
        /// </summary>
        public FrameworkElement AddTextField(Panel panel, NWidget widget)
        {
            NTextField nTextBox = (NTextField)widget;
            if (nTextBox.Password)
                return AddPasswordTextField(panel, nTextBox);

            System.Windows.Controls.Control control;
            System.Windows.Controls.TextBox textBox;
            if (nTextBox.ShortcutInput)
            {
                ShortcutTextField sec = new ShortcutTextField();
                textBox = sec;
                control = sec;

            }
            else if (nTextBox.NoGrowOnType)
            {
                NonGrowingTextBox stef = new NonGrowingTextBox();
                control = stef;
                textBox = stef.TextField;
            }
            else
            {
                textBox = new System.Windows.Controls.TextBox();
                control = textBox;
            }
            textBox.TextAlignment = TextAlignmentHelper.getAlignment(nTextBox.TextAlignment);
            textBox.IsReadOnly = !nTextBox.IsEditable;
            // Non-growing fields always go through SetSizeSettings. Other fields follow the same
            // FIXED/IGNORE versus dialog-box rule as the password field and otherwise fall back to
            // SetSizeSettings; no height is given (-1) in any branch.
            if (!nTextBox.NoGrowOnType)
            {
                if (nTextBox.Width != -1 && (widget.LayoutInfo.FillPolicy() == NLayoutInfo.SizePolicy.FIXED || widget.LayoutInfo.FillPolicy() == NLayoutInfo.SizePolicy.IGNORE))
                {
                    SetSizeSettings(control, nTextBox.Width, -1, nTextBox);
                }
                else if (forDialogBox)
                {
                    if(nTextBox.Width >= 0)
                    {
                        control.MinWidth = nTextBox.Width;
                    }
                    control.Loaded += (s, e) =>
                    {
                        control.MaxWidth = control.ActualWidth;
                    };
                }
                else
                {
                    SetSizeSettings(control, nTextBox.Width, -1, nTextBox);
                }
            }
            else
            {
                SetSizeSettings(control, nTextBox.Width, -1, nTextBox);
            }
            textBox.Text = nTextBox.Text;
            // The unformatted value and the precision format are stored as attached properties on
            // the TextBox, so the focus handlers can switch between the display value and the full
            // value without going back to the model.
            AttachedProperties.SetUnformattedValue(textBox, nTextBox.UnformattedText);
            AttachedProperties.SetPrecisionFormat(textBox, nTextBox.PrecisionFormat);

            // A triple-click selects all the text and is marked handled so the default selection
            // does not replace it.
            textBox.PreviewMouseDown += (s, e) =>
            {
                if (e.ClickCount == 3)
                {
                    textBox.SelectAll();
                    e.Handled = true;
                }
            };

            if (AddListeners)
            {
                // Records which field received the press. GotFocus then selects all only when
                // focus did not come from a click in this same field, so a click keeps its caret
                // position.
                textBox.PreviewMouseDown += (s, e) =>
                {
                    mainWindow.LastTextFieldMouseDown = WidgetUtil.GetWidgetFullPathTag(control);
                };
                textBox.GotFocus += (s, e) =>
                {
                    WidgetPath widgetPath = (WidgetPath)control.Tag;
                    // When a precision format applies (parsed value >= 0), the displayed short
                    // value is saved and the full unformatted value is shown for editing.
                    if (ParseUtil.parsePrecisionFormat(AttachedProperties.GetPrecisionFormat(textBox)) >= 0)
                    {
                        AttachedProperties.SetShortValue(textBox, textBox.Text);
                        textBox.Text = AttachedProperties.GetUnformattedValue(textBox);
                    }
                    // OldValue, the baseline for the change test in LostFocus, is refreshed only
                    // while a transition is recorded. With no transition the marker is cleared and
                    // the earlier OldValue is kept.
                    AttachedProperties.WidgetTransition state = AttachedProperties.GetWidgetTransition(textBox);
                    if (state != AttachedProperties.WidgetTransition.NONE)
                    {
                        AttachedProperties.SetOldValue(textBox, textBox.Text);
                    }
                    else
                    {
                        AttachedProperties.ClearWidgetTransition(textBox);
                    }
                    if (WidgetUtil.GetWidgetFullPathTag(control) != mainWindow.LastTextFieldMouseDown)
                    {
                        textBox.SelectAll();
                    }
                };
                // Tab is noted in the preview phase, before focus moves, so LostFocus can tell
                // that the user is tabbing out.
                textBox.PreviewKeyDown += (s, e) =>
                {
                    if (e.Key == Key.Tab)
                    {
                        AttachedProperties.SetWidgetTransition(textBox, AttachedProperties.WidgetTransition.TABBING_OUT);
                    }
                };
                // The caret adjustment runs only on the first mouse-up in a field after it gains
                // focus. LastTextFieldMouseUp tracks this, and LostFocus resets it to null.
                textBox.PreviewMouseUp += (s, e) =>
                {
                    mainWindow.LastTextFieldMouseDown = null;

                    string fullPath = WidgetUtil.GetWidgetFullPathTag(control);
                    if (fullPath != mainWindow.LastTextFieldMouseUp)
                    {
                        mainWindow.LastTextFieldMouseUp = fullPath;
                        if (ParseUtil.parsePrecisionFormat(AttachedProperties.GetPrecisionFormat(textBox)) >= 0)
                        {
                            int selectionStart = textBox.SelectionStart;
                            int selectionLength = textBox.SelectionLength;
                            string shortValue = AttachedProperties.GetShortValue(textBox);
                            string longValue = textBox.Text;

                            if (shortValue != null)
                            {
                                // Example: the short value "1.23" was shown and the full "1.23456"
                                // is now in the box. A click at index 4 or later with no selection
                                // moves the caret to 7, the end of the full text. A selection from
                                // 0 covering at least 4 but fewer than 7 characters is widened to
                                // the whole text.
                                if (selectionStart >= shortValue.Length && selectionLength == 0)
                                {
                                    textBox.SelectionStart = longValue.Length;
                                }
                                else if (selectionStart == 0 && selectionLength >= shortValue.Length && selectionLength < longValue.Length)
                                {
                                    textBox.SelectAll();
                                }
                            }
                        }
                    }
                };
                textBox.LostFocus += (s, e) =>
                {
                    AttachedProperties.WidgetTransition state = AttachedProperties.GetWidgetTransition(textBox);
                    if (state == AttachedProperties.WidgetTransition.TABBING_OUT)
                    {
                        AttachedProperties.ClearWidgetTransition(textBox);
                    }

                    mainWindow.LastTextFieldMouseUp = null;

                    string old = AttachedProperties.GetOldValue(textBox);
                    string newValue = textBox.Text;
                    int precisionFormat = ParseUtil.parsePrecisionFormat(AttachedProperties.GetPrecisionFormat(textBox));
                    double value;
                    // Only input that parses as a double and contains no comma is reformatted. The
                    // box shows the formatted text, while newValue keeps the raw input, which is
                    // stored as the unformatted value and sent in the command below.
                    if (precisionFormat >= 0 && double.TryParse(newValue, out value) && newValue.IndexOf(',') < 0)
                    {
                        textBox.Text = ParseUtil.formatInputString(newValue, value, precisionFormat);
                    }

                    // Checks where focus went. If it went into an ExpressionCompletionBox or to
                    // another tagged widget and this field uses completion, then a PushButton or
                    // ToolBarButton with ReturnAfterCompletion, or a tree item inside the
                    // completion box, gets this TextBox as its return address.
                    System.Windows.FrameworkElement fe = System.Windows.Input.Keyboard.FocusedElement as System.Windows.FrameworkElement;
                    bool associatedWithTextField = false;
                    if (fe != null)
                    {
                        ExpressionCompletionBox ecb = WidgetUtil.GetParentOfType<ExpressionCompletionBox>(fe);
                        if (ecb != null || fe.Tag is WidgetPath)
                        {
                            if (nTextBox.GetExpressionCompletionType() != NTextField.ExpressionCompletionType.None)
                            {
                                // takes care of both situations: list of variables on the physics interface GUI; toolbar TextFieldBox exists and frontNode is a pushbutton
                                if (fe is PushButton)
                                {
                                    PushButton frontNode = fe as PushButton;
                                    if (frontNode.ReturnAfterCompletion)
                                    {
                                        associatedWithTextField = true;
                                        frontNode.ReturnAddress = textBox;
                                    }
                                }
                                else if (fe is ToolBarButton)
                                {
                                    ToolBarButton frontNode = fe as ToolBarButton;
                                    if (frontNode.ReturnAfterCompletion)
                                    {
                                        associatedWithTextField = true;
                                        frontNode.ReturnAddress = textBox;
                                    }
                                }
                                else if (ecb != null && fe is MultiTreeViewItem)
                                {
                                    associatedWithTextField = true;
                                    ecb.SetReturnAddress(textBox);
                                }
                            }
                        }
                     }
                    // The displayed, possibly reformatted, text is compared with the OldValue
                    // captured on focus.
                    if (textBox.Text != old)
                    {
                        WidgetPath widgetPath = (WidgetPath)control.Tag;
                        if (!widgetPath.IsMute)
                        {
                            AttachedProperties.SetUnformattedValue(textBox, newValue);
                            // The command is held back when focus moved to a completion element
                            // that will return to this field, unless the user was tabbing out. The
                            // unformatted value is updated in both cases.
                            if (!(associatedWithTextField && state != AttachedProperties.WidgetTransition.TABBING_OUT))
                            {
                                mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, control, widgetPath.PathTag, widgetPath.ViewTag,
                                    WidgetChangeCommand.ChangeWidgetType.TEXTFIELD, newValue));
                            }
                        }
                    }
                    // Clearing the short value means the next GotFocus and mouse-up start from a
                    // fresh snapshot.
                    AttachedProperties.SetShortValue(textBox, null);
                };
            }

            // With expression completion, the TextBox is wrapped in an ExpressionCompletionBox,
            // and that box is added to the grid and returned instead of the control. The control's
            // Name and Tag are set directly here because the control itself is not passed to
            // addToGrid, and the widget's own context menu is switched off.
            if (nTextBox.GetExpressionCompletionType() != NTextField.ExpressionCompletionType.None)
            {
                ExpressionCompletionBox ecb = new ExpressionCompletionBox(this);
                widget.HasContextMenu = false;
                control.Name = WidgetUtil.GetWidgetName(widget.PathTag);
                control.Tag = new WidgetPath(viewTag, widget.Tag, widget.PathTag);
                ecb.AttachTextBox(textBox, nTextBox.PathTag, nTextBox.GetExpressionCompletionType(), "expr");
                // Add with nested pathTags (Tag, completionTag, PathTag, completionPathTag) for backwards compatibility with context menu on L1 widget stuff.
                addToGrid(panel, ecb, widget, true, widget.Tag, widget.PathTag, widget.Tag + "_completion", widget.PathTag + "_completion", null);
                return ecb;
            }
            else
            {
                addToGrid(panel, control, widget);
                return control;
            }
        }

        /// <summary>
        /// Builds the header and places it directly in row 0, column 0 of the panel without going
        /// through addToGrid. The text part is collapsed when Text is null. The breadcrumb bar is
        /// collapsed when both ToolBar and Breadcrumbs are null, and otherwise receives its style.
        /// </summary>
        public FrameworkElement AddBreadcrumbHeader(Panel panel, NBreadcrumbHeader nBreadcrumbHeader, string viewTag)
        {
            bool hideText = true;
            bool hideBreadcrumbBar = true;
            BreadcrumbHeader header = new BreadcrumbHeader();
            if (nBreadcrumbHeader.Text != null)
            {
                hideText = false;
                header.Text.Content = nBreadcrumbHeader.Text;
            }
            if (nBreadcrumbHeader.ToolBar != null)
            {
                hideBreadcrumbBar = false;
                header.BreadcrumbBar.BackAndForths.Children.Add(MakeToolBar(nBreadcrumbHeader.ToolBar, ((NMenuItem)nBreadcrumbHeader.ToolBar).Tag, System.Windows.Controls.Orientation.Horizontal));
            }
            if (nBreadcrumbHeader.Breadcrumbs != null)
            {
                hideBreadcrumbBar = false;
                Style breadcrumbButtonStyle = (Style)mainWindow.MainView.FindResource("BreadcrumbButtonStyle");
                // Every crumb except the last becomes a button followed by a ">" separator, and
                // the last one is plain text. Example: ["A","B","C"] gives button A (Tag 0), ">",
                // button B (Tag 1), ">", then text C. A click runs GoToPaneCommand with that index
                // and waits for it to finish.
                for (int i = 0; i < nBreadcrumbHeader.Breadcrumbs.Length; i++)
                {
                    if (i < nBreadcrumbHeader.Breadcrumbs.Length - 1)
                    {
                        System.Windows.Controls.Button breadcrumb = new System.Windows.Controls.Button();
                        breadcrumb.Content = nBreadcrumbHeader.Breadcrumbs[i];
                        breadcrumb.VerticalAlignment = VerticalAlignment.Center;
                        breadcrumb.Style = breadcrumbButtonStyle;
                        breadcrumb.Tag = i;
                        breadcrumb.Click += (s, e) =>
                        {
                            mainWindow.CommandManager.RunAndWait(new GoToPaneCommand(mainWindow, viewTag, (int)breadcrumb.Tag));
                        };
                        header.BreadcrumbBar.Breadcrumbs.Children.Add(breadcrumb);

                        TextBlock separator = new TextBlock();
                        separator.VerticalAlignment = VerticalAlignment.Center;
                        separator.Text = ">";
                        Style breadcrumbSeparatorStyle = (Style)mainWindow.MainView.FindResource("BreadcrumbSeparatorStyle");
                        separator.Style = breadcrumbSeparatorStyle;
                        header.BreadcrumbBar.Breadcrumbs.Children.Add(separator);
                    }
                    else
                    {
                        TextBlock currentCrumb = new TextBlock();
                        currentCrumb.Text = nBreadcrumbHeader.Breadcrumbs[i];
                        currentCrumb.VerticalAlignment = VerticalAlignment.Center;
                        header.BreadcrumbBar.Breadcrumbs.Children.Add(currentCrumb);
                    }
                }
            }
            if (hideText)
            {
                header.Text.Visibility = Visibility.Collapsed;
            }
            if (hideBreadcrumbBar)
            {
                header.BreadcrumbBar.Visibility = Visibility.Collapsed;
            }
            else
            {
                Style breadcrumbBarStyle = (Style)mainWindow.MainView.FindResource("BreadcrumbBarStyle");
                header.BreadcrumbBar.Style = breadcrumbBarStyle;
            }

            System.Windows.Controls.Grid.SetColumn(header, 0);
            System.Windows.Controls.Grid.SetColumnSpan(header, 1);
            System.Windows.Controls.Grid.SetRow(header, 0);
            System.Windows.Controls.Grid.SetRowSpan(header, 1);
            panel.Children.Add(header);
            return header;
        }

        public FrameworkElement AddToolBar(Panel panel, NWidget widget)
        {
            NToolBar nToolbar = (NToolBar)widget;
            System.Windows.Controls.Orientation orientation = System.Windows.Controls.Orientation.Horizontal;
            // Any orientation other than the two handled here keeps the Horizontal default.
            switch (nToolbar.getOrientation()) {
                case NToolBar.ToolbarOrientation.HORIZONTAL:
                    orientation = System.Windows.Controls.Orientation.Horizontal;
                    break;
                case NToolBar.ToolbarOrientation.VERTICAL:
                    orientation = System.Windows.Controls.Orientation.Vertical;
                    break;
            }

            SimpleToolBar toolbar = MakeToolBar(nToolbar.Menu, widget.PathTag, orientation);
            addToGrid(panel, toolbar, widget);

            return toolbar;
        }

        /// <summary>
        /// Name comes from the menu Tag. The WidgetPath combines the class's viewTag field, the
        /// menu Tag and the caller's path tag, so the viewTag argument of AddBreadcrumbHeader is
        /// not used here.
        /// </summary>
        public SimpleToolBar MakeToolBar(NMenu nMenu, string toolbarPathTag, System.Windows.Controls.Orientation orientation)
        {
            SimpleToolBar toolBar = new SimpleToolBar();
            toolBar.Name = WidgetUtil.GetWidgetName(nMenu.Tag);
            toolBar.Tag = new WidgetPath(viewTag, nMenu.Tag, toolbarPathTag);
            toolBar.Orientation = orientation;
            FillToolbar(toolBar, nMenu);
            return toolBar;
        }
    }
}
