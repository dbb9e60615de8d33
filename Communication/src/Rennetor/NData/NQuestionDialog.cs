using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A question answered by a button: the buttons, the answer given by default and on escape, the
    /// icon, and whether the user may opt out of the question. A custom dialog names its own buttons,
    /// which stand for Yes, No and Cancel in turn.
    /// </summary>
    public class NQuestionDialog : NDialog
    {
        public enum Result
        {
            OK,
            CANCEL,
            YES,
            NO,
            CUSTOM_BUTTON1,
            CUSTOM_BUTTON2,
            CUSTOM_BUTTON3
        }

        public enum DlgImage
        {
            QUESTION,
            INFORMATION,
            WARNING,
            ERROR
        }

        public enum Button
        {
            OK_CANCEL,
            YES_NO,
            YES_NO_CANCEL,
            CUSTOM
        }

        [JsonProperty("Button")]
        private Button button;

        [JsonProperty("DefaultAnswer")]
        private Result defaultAnswer;

        [JsonProperty("Icon")]
        private DlgImage icon;

        public string Question { get; set; }

        public string[] ButtonNames { get; set; }

        public string[] ButtonDescriptions { get; set; }

        public string EscapeAnswer { get; set; }

        public bool ShowOptOut { get; set; }

        public Button GetButton()
        {
            return button;
        }

        public Result GetDefaultAnswer()
        {
            return defaultAnswer;
        }

        public DlgImage GetIcon()
        {
            return icon;
        }

        public bool IsCustomDialog()
        {
            return button == Button.CUSTOM;
        }

        /// <summary>
        /// The custom button's name for the standard result it stands for ("Yes", "No", "Cancel");
        /// a Cancel of a dialog with two buttons is the escape answer.
        /// </summary>
        public string GetCustomResult(string result)
        {
            switch (result)
            {
                case "Yes":
                    return ButtonNames[0];
                case "No":
                    return ButtonNames[1];
                default:
                    return ButtonNames.Length > 2 ? ButtonNames[2] : EscapeAnswer;
            }
        }
    }
}
