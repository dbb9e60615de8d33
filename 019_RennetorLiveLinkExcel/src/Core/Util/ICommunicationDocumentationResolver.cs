namespace Rennetor.LiveLink.Excel.Core.Util
{
    /// <summary>
    /// Interface used for passing documentation information on to displaying web pages for
    /// help and such.
    /// </summary>
    public interface ICommunicationDocumentationResolver {
        /// <summary>
        /// Shows help for the given label.
        /// </summary>
        void ShowHelp(string label);
    }
}
