/*
 * Turns a message-box-style button set, default result and icon into the data a question dialog
 * binds to: ordered ActionItems flagged as default or cancel, an icon image and localized opt-out
 * text. After the dialog closes, Result reports the pressed button's result together with the
 * opt-out choice. When no button was pressed, it reports the button set's close answer with no
 * opt-out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using RallaVik;
using IxteTia.Util;

namespace IxteTia.Controls
{
    public class QuestionDialogViewModel
    {
        /// <summary>
        /// One dialog button; without explicit text it shows the enum name, so MessageBoxResult.Yes
        /// is labelled "Yes".
        /// </summary>
        public class ActionItem {
            public MessageBoxResult Result { get; private set; }
            public string Text { get; private set; }
            public bool IsDefault { get; set; }
            public bool IsCancel { get; set; }
            public ActionItem(MessageBoxResult result) : this(result, result.ToString()) {}
            public ActionItem(MessageBoxResult result, string text) {
                Result = result;
                Text = text;
            }
        }

        /// <summary>
        /// Result reported when the window closes without a button click; the action with this
        /// result is also marked as the cancel button.
        /// </summary>
        MessageBoxResult closeAnswer;

        // properties
        public string Title { get; set; }
        public string Question { get; set; }
        public ImageSource IconSource { get; private set; }
        public string OptOutText { get; private set; }
        public ActionItem[] Actions { get; private set; }
        public ActionItem Action { get; set; }
        public bool OptOut { get; set; }

        /// <summary>
        /// An unexpected button set throws ApplicationException from ToCloseResult.
        /// </summary>
        public QuestionDialogViewModel(MessageBoxButton button, MessageBoxResult defaultResult, MessageBoxImage icon, bool isCustom) {
            this.OptOut = false;
            // convert to close result, buttons and icon image
            this.closeAnswer = ToCloseResult(button);
            // Must run after closeAnswer is assigned, because ToActionItems reads it to set
            // IsCancel.
            this.Actions = ToActionItems(button, defaultResult, isCustom);
            this.IconSource = ToImageSource(icon);
            this.OptOutText = FlLocale.getString("Do_not_show_this_message_again");
        }

        /// <summary>
        /// OptOut counts only when a button was pressed; a plain close returns closeAnswer with
        /// false.
        /// </summary>
        public Tuple<MessageBoxResult, bool> Result() {
            return
                (Action != null) ? new Tuple<MessageBoxResult,bool>(Action.Result, OptOut) :
                new Tuple<MessageBoxResult,bool>(closeAnswer, false);
        }

        private ActionItem[] ToActionItems(MessageBoxButton button, MessageBoxResult defaultResult, bool isCustom) {
            // convert to MessageBoxResult array
            List<ActionItem> actions = new List<ActionItem>();
            // MessageBoxButton.OK adds a single OK button.
            switch (button) {
                case MessageBoxButton.OK:
                    actions.Add(new ActionItem(MessageBoxResult.OK));
                    break;
                case MessageBoxButton.OKCancel:
                    actions.Add(new ActionItem(MessageBoxResult.OK));
                    actions.Add(new ActionItem(MessageBoxResult.Cancel));
                    break;
                case MessageBoxButton.YesNo:
                    // Only the Yes/No sets use the custom labels when isCustom is true; OK and
                    // OKCancel always show the enum names.
                    if (isCustom) {
                        actions.Add(new ActionItem(MessageBoxResult.Yes, CustomDialogOptions.Yes));
                        actions.Add(new ActionItem(MessageBoxResult.No, CustomDialogOptions.No));
                    } else {
                        actions.Add(new ActionItem(MessageBoxResult.Yes));
                        actions.Add(new ActionItem(MessageBoxResult.No));
                    }
                    break;
                case MessageBoxButton.YesNoCancel:
                    if (isCustom) {
                        actions.Add(new ActionItem(MessageBoxResult.Yes, CustomDialogOptions.Yes));
                        actions.Add(new ActionItem(MessageBoxResult.No, CustomDialogOptions.No));
                        actions.Add(new ActionItem(MessageBoxResult.Cancel, CustomDialogOptions.Cancel));
                    } else {
                        actions.Add(new ActionItem(MessageBoxResult.Yes));
                        actions.Add(new ActionItem(MessageBoxResult.No));
                        actions.Add(new ActionItem(MessageBoxResult.Cancel));
                    }
                    break;
            }
            // mark default button
            foreach (var action in actions) {
                // Example: YesNoCancel with default No marks No as default and Cancel, the close
                // answer, as cancel. A default that matches no action leaves no default button.
                action.IsDefault = (action.Result == defaultResult);
                action.IsCancel = (action.Result == closeAnswer);
            }
            // convert to array
            return actions.ToArray();
        }

        /// <summary>
        /// Values such as Error, Information and Warning share values with Hand, Asterisk and
        /// Exclamation; None and any other value fall back to the question image.
        /// </summary>
        private static ImageSource ToImageSource(MessageBoxImage icon) {
            switch (icon) {
                case MessageBoxImage.Hand: return WidgetUtil.SystemError;
                case MessageBoxImage.Asterisk: return WidgetUtil.SystemInformation;
                case MessageBoxImage.Question: return WidgetUtil.SystemQuestion;
                case MessageBoxImage.Exclamation: return WidgetUtil.SystemWarning;
                default: return WidgetUtil.SystemQuestion;
            }
        }

        /// <summary>
        /// The close answer is the negative option of each set: Cancel where present, No for YesNo,
        /// and OK when OK is the only choice.
        /// </summary>
        private static MessageBoxResult ToCloseResult(MessageBoxButton button) {
            switch (button) {
                case MessageBoxButton.OK: return MessageBoxResult.OK;
                case MessageBoxButton.OKCancel: return MessageBoxResult.Cancel;
                case MessageBoxButton.YesNo: return MessageBoxResult.No;
                case MessageBoxButton.YesNoCancel: return MessageBoxResult.Cancel;
                default: throw new ApplicationException("Unexpected dialog type: " + button.ToString());
            }
        }

    }
}
