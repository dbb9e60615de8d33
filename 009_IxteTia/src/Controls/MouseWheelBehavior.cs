/*
 * Lets markup switch wheel handling per element through two attached bool properties. Setting
 * either to true hooks a PreviewMouseWheel handler on the element, and setting it to false unhooks
 * it. The property system calls the change callback only when the value changes, so repeating a
 * value adds no second handler. IgnoreIfNotFocus redirects the wheel while the element lacks
 * keyboard focus. PassOnIfNoScrollBars redirects it while the element's ScrollViewer shows no
 * vertical scroll bar.
 */
using System.Linq;

namespace IxteTia.Controls
{
    /// <summary>
    /// Attached properties that stop a mouse-wheel event at an element and raise it again as a
    /// bubbling MouseWheel from that element (from its parent when the element is itself a
    /// ScrollViewer), so parents such as an outer ScrollViewer scroll instead.
    /// </summary>
    public static class MouseWheelBehavior
    {
        public static readonly System.Windows.DependencyProperty IgnoreIfNotFocusProperty =
            System.Windows.DependencyProperty.RegisterAttached("IgnoreIfNotFocus", typeof(bool), typeof(MouseWheelBehavior),
                new System.Windows.UIPropertyMetadata(false, OnIgnoreIfNotFocusChanged));

        public static bool GetIgnoreIfNotFocus(System.Windows.DependencyObject DependencyObject)
        {
            return (bool)DependencyObject.GetValue(IgnoreIfNotFocusProperty);
        }

        public static void SetIgnoreIfNotFocus(System.Windows.DependencyObject DependencyObject, bool value)
        {
            DependencyObject.SetValue(IgnoreIfNotFocusProperty, value);
        }

        private static void OnIgnoreIfNotFocusChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            System.Windows.UIElement elm = obj as System.Windows.UIElement;
            // Objects that are not UIElements have no PreviewMouseWheel, so the value is stored
            // but has no effect.
            if (elm == null)
            {
                return;
            }

            if (!(e.NewValue is bool))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                elm.PreviewMouseWheel += OnIINFCPreviewMouseWheel;
            }
            else
            {
                elm.PreviewMouseWheel -= OnIINFCPreviewMouseWheel;
            }
        }

        static void OnIINFCPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            System.Windows.UIElement uie = sender as System.Windows.UIElement;

            // This acts only when the pointer is over the element and neither it nor any
            // descendant has keyboard focus. Once focused, the element handles the wheel itself.
            if (uie != null && uie.IsMouseOver && !uie.IsKeyboardFocusWithin)
            {
                // Marking the preview as handled keeps the element and its children from getting
                // the original wheel event. The copy keeps the device, timestamp and Delta.
                e.Handled = true;

                System.Windows.Input.MouseWheelEventArgs mewArgs = new System.Windows.Input.MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                mewArgs.RoutedEvent = System.Windows.UIElement.MouseWheelEvent;

                // A ScrollViewer would scroll itself on a MouseWheel raised on it, so the copy
                // starts at its visual parent. A null parent drops the event.
                System.Windows.UIElement target = (uie is System.Windows.Controls.ScrollViewer) ? System.Windows.Media.VisualTreeHelper.GetParent(uie) as System.Windows.UIElement : uie;
                if (target != null)
                {
                    target.RaiseEvent(mewArgs);
                }
            }
        }

        public static readonly System.Windows.DependencyProperty PassOnIfNoScrollBars =
            System.Windows.DependencyProperty.RegisterAttached("PassOnIfNoScrollBars", typeof(bool), typeof(MouseWheelBehavior),
                new System.Windows.UIPropertyMetadata(false, OnPassOnIfNoScrollBars));

        public static bool GetPassOnIfNoScrollBars 
        (System.Windows.DependencyObject DependencyObject)
        {
            return (bool)DependencyObject.GetValue(PassOnIfNoScrollBars);
        }

        public static void SetPassOnIfNoScrollBars
        (System.Windows.DependencyObject DependencyObject, bool value)
        {
            DependencyObject.SetValue(PassOnIfNoScrollBars, value);
        }

        private static void OnPassOnIfNoScrollBars(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            System.Windows.UIElement elm = obj as System.Windows.UIElement;
            if (elm == null)
            {
                return;
            }

            if (!(e.NewValue is bool))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                elm.PreviewMouseWheel += OnPOINSPreviewMouseWheel;
            }
            else
            {
                elm.PreviewMouseWheel -= OnPOINSPreviewMouseWheel;
            }
        }

        static void OnPOINSPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            System.Windows.UIElement uie = sender as System.Windows.UIElement;

            if (uie != null && uie.IsMouseOver)
            {
                // This is the element itself when it is a ScrollViewer, otherwise the first
                // ScrollViewer that WidgetUtil.GetAllVisualChildrenOfType returns for it. With
                // none found, the event is left untouched.
                System.Windows.Controls.ScrollViewer viewer = uie as System.Windows.Controls.ScrollViewer;
                if (viewer == null)
                {
                    viewer = WidgetUtil.GetAllVisualChildrenOfType<System.Windows.Controls.ScrollViewer>(uie).FirstOrDefault();
                }

                // Only the vertical bar is checked. Collapsed and Hidden both count as absent, and
                // a visible horizontal bar does not stop the pass-on.
                if (viewer != null && viewer.ComputedVerticalScrollBarVisibility != System.Windows.Visibility.Visible)
                {
                    // No scroll bars, so pass along the event.
                    e.Handled = true;

                    System.Windows.Input.MouseWheelEventArgs mewArgs = new System.Windows.Input.MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                    mewArgs.RoutedEvent = System.Windows.UIElement.MouseWheelEvent;

                    // When the viewer is a descendant, the copy is raised on the element and
                    // bubbles upward from there, so the inner viewer never sees it.
                    System.Windows.UIElement target = (viewer == uie) ? System.Windows.Media.VisualTreeHelper.GetParent(uie) as System.Windows.UIElement : uie;
                    if (target != null)
                    {
                        target.RaiseEvent(mewArgs);
                    }
                }
            }
        }
    }
}
