namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Label, screen tip and super tip of the ribbon's file name control.
    /// </summary>
    public class FileNameControlState
    {
        public FileNameControlState()
        {
            Reset();
        }

        public string Text { get; set; }

        public string ScreenTip { get; set; }

        public string SuperTip { get; set; }

        public void Reset()
        {
            Text = string.Empty;
            ScreenTip = string.Empty;
            SuperTip = string.Empty;
        }
    }
}
