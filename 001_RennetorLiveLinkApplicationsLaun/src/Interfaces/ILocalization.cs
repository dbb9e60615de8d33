namespace Rennetor.LiveLink.ApplicationsLaunching.Interfaces
{
    /// <summary>
    /// The interface for a localization object
    /// </summary>
    public interface ILocalization
    {
        /// <summary>
        /// Localize and capitalize the string resource
        /// </summary>
        /// <param name="resource"></param>
        /// <returns></returns>
        string LocalizeAndCapitalize(string resource);

        /// <summary>
        /// Localize the string resource
        /// </summary>
        /// <param name="resource"></param>
        /// <returns></returns>
        string Localize(string resource);

        /// <summary>
        /// Localize the error string resource
        /// </summary>
        /// <param name="resource"></param>
        /// <returns></returns>
        string LocalizeError(string resource);
    }
}
