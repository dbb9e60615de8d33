/*
 * Puts a CheckBox in the GroupBox header and ties the IsEnabled of the group's content to the box,
 * refreshing it on Checked, Unchecked and whenever PanelContent is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// A titled frame whose title is a check box; the panel inside is enabled only while the box
    /// is checked.
    /// </summary>
    public class CheckBorderPanel : GroupBox
    {
        public CheckBorderPanel()
        {
            BorderCheckBox = new CheckBox();
            Header = BorderCheckBox;
            BorderCheckBox.Checked += (s, e) => UpdateContentEnabled();
            BorderCheckBox.Unchecked += (s, e) => UpdateContentEnabled();
        }

        public CheckBox BorderCheckBox { get; private set; }

        public object CheckBoxContent
        {
            get { return BorderCheckBox.Content; }
            set { BorderCheckBox.Content = value; }
        }

        public bool IsCheckBoxChecked
        {
            // An indeterminate box, where IsChecked is null, reads as false, so the content is
            // disabled in that state.
            get { return BorderCheckBox.IsChecked == true; }
            set { BorderCheckBox.IsChecked = value; }
        }

        public object PanelContent
        {
            get { return Content; }
            set
            {
                // Setting Content directly skips this refresh, so only this setter applies the box
                // state at once.
                Content = value;
                UpdateContentEnabled();
            }
        }

        private void UpdateContentEnabled()
        {
            // Content that is not a UIElement, such as a plain string, is left untouched because
            // only a UIElement has IsEnabled here.
            UIElement content = Content as UIElement;
            if (content != null)
            {
                content.IsEnabled = IsCheckBoxChecked;
            }
        }
    }
}
