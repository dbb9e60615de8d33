/*
 * Stores per-element UI state as WPF attached properties, each wrapped by static getters and
 * setters that callers use instead of touching the DependencyProperty fields, all private except
 * IsRecordingCode. Several getters turn an unset or null value into a fixed fallback, such as NONE
 * for the widget transition or true for editor enablement and visibility. Flags are kept either as
 * bool or as the strings "true" and "false", depending on the property. The running-button command
 * accessors pass every read, write and clear through the dispatcher returned by the main view
 * instead of touching the element directly on the caller's thread.
 */
using System;
using Rennetor.Logging;


using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

using System.Windows.Controls.Ribbon;
using System.Windows.Media.Imaging;
using Rennetor.Command;

namespace IxteTia.Controls
{
    public class AttachedProperties
    {
        /// <summary>
        /// Typed as BitmapSource with no metadata, so GetIcon returns null for an element that
        /// never had an icon set.
        /// </summary>
        private static readonly DependencyProperty IconProperty =
            DependencyProperty.RegisterAttached("Icon", typeof(BitmapSource), typeof(AttachedProperties));
        public static void SetIcon(UIElement element, BitmapSource value)
        {
            element.SetValue(IconProperty, value);
        }
        public static BitmapSource GetIcon(UIElement element)
        {
            return (BitmapSource)element.GetValue(IconProperty);
        }


        public enum WidgetTransition { RETURNING, TABBING_OUT, NONE}
        /// <summary>
        /// Registered as a nullable enum so that "no transition" can be stored as null;
        /// ClearWidgetTransition writes null as a local value rather than calling ClearValue.
        /// </summary>
        private static readonly DependencyProperty WidgetTransitionProperty =
            DependencyProperty.RegisterAttached("WidgetTransition", typeof(WidgetTransition?), typeof(AttachedProperties));

        public static void SetWidgetTransition(UIElement element, WidgetTransition value)
        {
            element.SetValue(WidgetTransitionProperty, value);
        }
        public static void ClearWidgetTransition(UIElement element)
        {
            element.SetValue(WidgetTransitionProperty, null);
        }
        public static WidgetTransition GetWidgetTransition(UIElement element)
        {
            WidgetTransition? retVal = element.GetValue(WidgetTransitionProperty) as WidgetTransition?;
            // Both an unset property and an explicit null come back as NONE, so callers never see
            // a null transition.
            return retVal == null ? WidgetTransition.NONE : retVal.Value;
        }

        /// <summary>
        /// String properties like this one have a null default, and the getter's as-cast also
        /// yields null for any stored value that is not a string.
        /// </summary>
        private static readonly DependencyProperty OldValueProperty =
            DependencyProperty.RegisterAttached("OldValue", typeof(string), typeof(AttachedProperties));

        public static void SetOldValue(UIElement element, string value)
        {
            FrameworkElement fElement = element as FrameworkElement;
            object somekindOfObject = fElement.Tag;
            element.SetValue(OldValueProperty, value);
        }
        public static string GetOldValue(UIElement element)
        {
            string val = element.GetValue(OldValueProperty) as string;
            FrameworkElement fElement = element as FrameworkElement;
            object somekindOfObject = fElement.Tag;
            return val;
        }

        private static readonly DependencyProperty ShortValueProperty =
            DependencyProperty.RegisterAttached("ShortValue", typeof(string), typeof(AttachedProperties));
        public static void SetShortValue(UIElement element, string value)
        {
            FrameworkElement fElement = element as FrameworkElement;
            object somekindOfObject = fElement.Tag;
            element.SetValue(ShortValueProperty, value);
        }
        public static string GetShortValue(UIElement element)
        {
            string val = element.GetValue(ShortValueProperty) as string;
            FrameworkElement fElement = element as FrameworkElement;
            object somekindOfObject = fElement.Tag;
            return val;
        }

        /// <summary>
        /// Registered under the name "Unformatted", while its accessors are named UnformattedValue.
        /// </summary>
        private static readonly DependencyProperty UnformattedValueProperty =
            DependencyProperty.RegisterAttached("Unformatted", typeof(string), typeof(AttachedProperties));
        public static void SetUnformattedValue(UIElement element, string value)
        {
            FrameworkElement fElement = element as FrameworkElement;
            object somekindOfObject = fElement.Tag;
            element.SetValue(UnformattedValueProperty, value);
        }
        public static string GetUnformattedValue(UIElement element)
        {
            string val = element.GetValue(UnformattedValueProperty) as string;
            FrameworkElement fElement = element as FrameworkElement;
            object somekindOfObject = fElement.Tag;
            return val;
        }

        /// <summary>
        /// Exposed as a public field with no accessors, so callers read and write it through
        /// GetValue and SetValue directly; with no metadata on a bool, an unset element reads as
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsRecordingCode =
            DependencyProperty.RegisterAttached("IsRecordingCode", typeof(bool), typeof(AttachedProperties));

        /// <summary>
        /// No metadata is given, so an element that was never set reports the int default, 0, from
        /// GetPrecisionFormat.
        /// </summary>
        private static readonly DependencyProperty PrecisionFormatProperty =
            DependencyProperty.RegisterAttached("PrecisionFormat", typeof(int), typeof(AttachedProperties));

        public static void SetPrecisionFormat(UIElement element, int value)
        {
            element.SetValue(PrecisionFormatProperty, value);
        }
        public static int GetPrecisionFormat(UIElement element)
        {
            return (int)element.GetValue(PrecisionFormatProperty);
        }

        private static readonly DependencyProperty RunningButtonCommandProperty =
            DependencyProperty.RegisterAttached("RunningButtonCommand", typeof(BridgeCommand), typeof(AttachedProperties));

        /// <summary>
        /// The write runs inside the delegate handed to the main view's dispatcher; mainWindow and
        /// its MainView must therefore be available whenever this is called.
        /// </summary>
        public static void SetRunningButtonCommand(UIElement element, BridgeCommand value, MainWindow mainWindow)
        {
            mainWindow.MainView.GetDispatcher().Invoke((Action)(() =>
            {
                element.SetValue(RunningButtonCommandProperty, value);
            }));
        }

        public static void ClearRunningButtonCommand(UIElement element, MainWindow mainWindow)
        {
            mainWindow.MainView.GetDispatcher().Invoke((Action)(() =>
            {
                element.ClearValue(RunningButtonCommandProperty);
            }));
        }

        public static BridgeCommand GetRunningButtonCommand(UIElement element, MainWindow mainWindow)
        {
            BridgeCommand cmd = null;
            // The value is copied into cmd inside the delegate and returned after Invoke returns,
            // so the result depends on Invoke having run the delegate before it comes back;
            // otherwise cmd would still be null.
            mainWindow.MainView.GetDispatcher().Invoke((Action)(() =>
            {
                cmd = (BridgeCommand)element.GetValue(RunningButtonCommandProperty);
            }));
            return cmd;
        }

        /// <summary>
        /// Registered with WidgetUtil as owner type rather than AttachedProperties, under the name
        /// "WidgetBlockingMethodProp".
        /// </summary>
        private static readonly DependencyProperty WidgetBlockingMethodProp =
            DependencyProperty.RegisterAttached("WidgetBlockingMethodProp", typeof(WidgetUtil.WidgetBlockingMethod), typeof(WidgetUtil));
        public static WidgetUtil.WidgetBlockingMethod GetWidgetBlockingMethod(DependencyObject dependencyObject)
        {
            object val = dependencyObject.GetValue(WidgetBlockingMethodProp);
            // A stored null falls back to DEFAULT_NON_BLOCKED; with no metadata on this enum type,
            // an unset element yields the enum's zero value instead.
            if (val == null)
            {
                return WidgetUtil.WidgetBlockingMethod.DEFAULT_NON_BLOCKED;
            }
            return (WidgetUtil.WidgetBlockingMethod)val;
        }
        public static void SetWidgetBlockingMethod(DependencyObject dependencyObject, WidgetUtil.WidgetBlockingMethod value)
        {
            dependencyObject.SetValue(WidgetBlockingMethodProp, value);
        }

        /// <summary>
        /// Holds the flag as the string "true" or "false" rather than as a bool.
        /// </summary>
        private static readonly DependencyProperty WidgetSetEnabledStateProp =
            DependencyProperty.RegisterAttached("WidgetSetEnabledStateProp", typeof(string), typeof(WidgetUtil));
        public static bool GetWidgetSetEnabledState(DependencyObject dependencyObject)
        {
            object val = dependencyObject.GetValue(WidgetSetEnabledStateProp);
            if (val == null)
            {
                return true;
            }
            // An unset property reads as true, while any stored string other than exactly "true"
            // reads as false, for example "True" or "false".
            return "true".Equals(val);
        }
        public static void SetWidgetSetEnabledState(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(WidgetSetEnabledStateProp, value ? "true" : "false");
        }

        /// <summary>
        /// Reads a field declared further down; static field initializers all run before any static
        /// method of the class is called, so the field is registered by the time this runs.
        /// </summary>
        public static bool IsExpressionCompletionColumn(DependencyObject dependencyObject)
        {
            object val = dependencyObject.GetValue(ExpressionCompletionColumn);
            if (val == null)
            {
                return false;
            }
            return "true".Equals(val);
        }

        private static readonly DependencyProperty ExpressionCompletionColumn =
            DependencyProperty.RegisterAttached("ExpressionCompletionColumn", typeof(string), typeof(AttachedProperties));
        /// <summary>
        /// Can only mark a column; nothing here writes "false" or clears the value, so once set,
        /// IsExpressionCompletionColumn keeps returning true for that object.
        /// </summary>
        public static void SetExpressionCompletionColumn(DependencyObject dependencyObject)
        {
            dependencyObject.SetValue(ExpressionCompletionColumn, "true");
        }

        /// <summary>
        /// Metadata makes enabled the default, so an element that never had SetIsEditorEnabled
        /// called reports true; the null check in the getter returns the same fallback.
        /// </summary>
        private static readonly DependencyProperty IsEditorEnabledProperty =
            DependencyProperty.RegisterAttached("IsEditorEnabled", typeof(bool), typeof(AttachedProperties)
            , new PropertyMetadata(true));
        public static bool GetIsEditorEnabled(DependencyObject dependencyObject)
        {
            object val = dependencyObject.GetValue(IsEditorEnabledProperty);
            if (val == null)
            {
                return true;
            }
            return (bool)val;
        }
        public static void SetIsEditorEnabled(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsEditorEnabledProperty, value);
        }

        /// <summary>
        /// Defaults to visible through metadata, matching the getter's true fallback for null.
        /// </summary>
        private static readonly DependencyProperty IsEditorVisibleProperty =
            DependencyProperty.RegisterAttached("IsEditorVisible", typeof(bool), typeof(AttachedProperties)
            , new PropertyMetadata(true));
        public static bool GetIsEditorVisible(DependencyObject dependencyObject)
        {
            object val = dependencyObject.GetValue(IsEditorVisibleProperty);
            if (val == null)
            {
                return true;
            }
            return (bool)val;
        }
        public static void SetIsEditorVisible(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsEditorVisibleProperty, value);
        }

        /// <summary>
        /// Unlike the enabled and visible flags, selection defaults to false, both through metadata
        /// and in the getter's null fallback.
        /// </summary>
        private static readonly DependencyProperty IsEditorSelectedProperty =
            DependencyProperty.RegisterAttached("IsEditorSelected", typeof(bool), typeof(AttachedProperties)
            , new PropertyMetadata(false));
        public static bool GetIsEditorSelected(DependencyObject dependencyObject)
        {
            object val = dependencyObject.GetValue(IsEditorSelectedProperty);
            if (val == null)
            {
                return false;
            }
            return (bool)val;
        }
        public static void SetIsEditorSelected(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsEditorSelectedProperty, value);
        }
    }
}
