namespace Rennetor.LiveLink.ApplicationsLaunching.Interfaces
{
    /// <summary>
    /// The interface for a UI object builder
    /// </summary>
    public interface IBuilder
    {
        /// <summary>
        /// Constructs a dialog service
        /// </summary>
        /// <returns></returns>
        IDialogService CreateDialogService();

        /// <summary>
        /// Constructs a localization object
        /// </summary>
        /// <returns></returns>
        ILocalization CreateLocalization();
    }
}
