namespace Rennetor.NData
{
    /// <summary>
    /// A folder to choose, with the dialog's description and the folder it opens in.
    /// </summary>
    public class NDirectoryDialog : NDialog
    {
        public string Description { get; set; }

        public string StartLocation { get; set; }
    }
}
