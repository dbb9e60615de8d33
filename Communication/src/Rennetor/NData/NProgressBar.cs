namespace Rennetor.NData
{
    /// <summary>
    /// A progress bar: its value between its minimum and maximum.
    /// </summary>
    public class NProgressBar : NWidget
    {
        public int Value { get; set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }
    }
}
