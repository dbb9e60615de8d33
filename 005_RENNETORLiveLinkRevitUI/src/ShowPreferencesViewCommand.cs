/*
 * Shows a modal preferences dialog with one checkbox, prefilled from the stored user setting, and
 * an OK button. Only confirming with OK writes the checkbox state back to the user settings and
 * persists it. Closing the window any other way returns Cancelled and leaves the setting
 * unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using RENNETOR.LiveLink.Revit.UI.Properties;
using RENNETOR.LiveLink.Revit.Utils;

namespace RENNETOR.LiveLink.Revit.UI
{
    /// <summary>The link's preferences: whether synchronization settings are saved in the model by default.</summary>
    public class ShowPreferencesViewCommand
    {
        public CommandResult Execute()
        {
            var localization = RENNETOR.LiveLink.Utils.Localization.Current;
            var window = WindowsUtils.CreateRennetorGuiWindow(localization.LocalizeAndCapitalizeAll("Preferences"));
            var save = new CheckBox { Content = localization.Localize("Save_synchronization_settings_in_the_model"), IsChecked = Settings.Default.SaveSynchronizationSettings, Margin = new Thickness(8) };
            var ok = new Button { Content = localization.Localize("OK"), IsDefault = true, MinWidth = 75, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            ok.Click += (sender, e) => window.DialogResult = true;
            window.Content = new StackPanel { Children = { save, ok } };
            if (window.ShowDialog() != true)
            {
                return CommandResult.Cancelled;
            }

            // An unchecked box and an indeterminate (null) box both store false.
            Settings.Default.SaveSynchronizationSettings = save.IsChecked == true;
            Settings.Default.Save();
            return CommandResult.Succeeded;
        }
    }
}
