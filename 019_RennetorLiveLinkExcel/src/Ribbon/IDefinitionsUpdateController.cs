namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Controller interface for the definition update dialog in LiveLink for Excel.
    /// </summary>
    public interface IDefinitionsUpdateController : IFormController
    {
        /// <summary>
        /// Called when the cancel button is pressed.
        /// </summary>
        void OnCancelButtonClick();
        /// <summary>
        /// Called when the ok button is pressed.
        /// </summary>
        void OnOkButtonClick();
    }
}
