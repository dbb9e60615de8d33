namespace Rennetor.NData
{
    /// <summary>
    /// The help to show for the window's context, in the help window named, if any.
    /// </summary>
    public class NHelpInfo
    {
        public bool RefreshOnly { get; set; }

        public string SynchWithHelpInThisWindow { get; set; }
    }
}
