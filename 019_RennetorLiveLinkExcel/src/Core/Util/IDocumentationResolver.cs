namespace Rennetor.LiveLink.Excel.Core.Util
{
    /// <summary>
    /// Interface used for passing documentation information on to displaying web pages for
    /// help and such.
    /// </summary>
    public interface IDocumentationResolver
    {
        /// <summary>
        /// Shows the help page for the given label.
        /// </summary>
        void ShowHelp(string label);
    }
}
