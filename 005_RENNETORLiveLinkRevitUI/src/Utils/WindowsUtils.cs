using System.Windows;

namespace RENNETOR.LiveLink.Revit.Utils
{
    public static class WindowsUtils
    {
        /// <summary>A dialog window of the link: titled, sized to its content, not in the task bar.</summary>
        public static Window CreateRennetorGuiWindow(string title)
        {
            return new Window
            {
                Title = title,
                ShowInTaskbar = false,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
        }
    }
}
