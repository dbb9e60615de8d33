namespace Rennetor.LiveLink.ApplicationsLaunching.Interfaces
{
    /// <summary>
    /// Interface for an Error Dialog
    /// Used for showing Rennetor Error Dialog boxes instead
    /// of the regular ugly non-windows MessageBox
    /// </summary>
    public interface IErrorDialog
    {
        /// <summary>
        /// The title of the dialog box
        /// </summary>
        string Title
        {
            // Text shown in the dialog caption.
            get;
            set;
        }

        /// <summary>
        /// The message of the dialog box
        /// </summary>
        string Message
        {
            // Body text; MarkTextAsLink works on text within it.
            get;
            set;
        }

        /// <summary>
        /// The name of the Ok Button on the dialog box
        /// </summary>
        string OkButtonLabel
        {
            // Caption of the button that closes the dialog.
            get;
            set;
        }

        /// <summary>
        /// Marks the text string as a link with the given url
        /// </summary>
        /// <param name="text"></param>
        /// <param name="linkUrl"></param>
        void MarkTextAsLink(string text, string linkUrl);
    }
}
