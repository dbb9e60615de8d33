namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Controller interface for a dialog.
    /// </summary>
    public interface IFormController
    {
        /// <summary>
        /// Binds the controller to the view.
        /// </summary>
        void Bind();
    }
}
