using System.Windows;
using System.Windows.Shell;
using MineLia.Controls;

namespace IxteTia.ControlsImpl
{
    /// <summary>
    /// Shows progress on the window's task bar button. The primary progress (the pop-up's) wins
    /// over the secondary (the status bar's) while both are shown.
    /// </summary>
    public class TaskBarProgress : ITaskBarProgress
    {
        private readonly Window window;
        private double? primary;
        private double? secondary;

        public TaskBarProgress(Window window)
        {
            this.window = window;
        }

        public void SetPrimaryProgress(double progress)
        {
            primary = progress;
            Apply();
        }

        public void HidePrimaryProgress()
        {
            primary = null;
            Apply();
        }

        public void SetSecondaryProgress(double progress)
        {
            secondary = progress;
            Apply();
        }

        public void HideSecondaryProgress()
        {
            secondary = null;
            Apply();
        }

        private void Apply()
        {
            if (window.TaskbarItemInfo == null)
            {
                window.TaskbarItemInfo = new TaskbarItemInfo();
            }
            double? value = primary ?? secondary;
            window.TaskbarItemInfo.ProgressState = value.HasValue ? TaskbarItemProgressState.Normal : TaskbarItemProgressState.None;
            window.TaskbarItemInfo.ProgressValue = value ?? 0;
        }
    }
}
