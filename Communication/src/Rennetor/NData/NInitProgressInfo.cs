namespace Rennetor.NData
{
    /// <summary>
    /// The progress of the client's start-up.
    /// </summary>
    public class NInitProgressInfo
    {
        public string ProgressMessage { get; set; }

        public double PercentageComplete { get; set; }
    }
}
