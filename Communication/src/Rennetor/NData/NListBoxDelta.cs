namespace Rennetor.NData
{
    /// <summary>
    /// The change of a list's items and selection: the items removed and added (values and
    /// descriptions, at the positions given), or all of them, and the items selected.
    /// </summary>
    public class NListBoxDelta
    {
        public bool AllItems { get; set; }

        public int[] Removed { get; set; }

        public int[] Added { get; set; }

        public string[] AddedValues { get; set; }

        public string[] AddedDescrs { get; set; }

        public int[] Selection { get; set; }

        public bool SelectAll { get; set; }

        /// <summary>
        /// The list's values and descriptions sent as binary data replace the added ones; without
        /// data the change keeps its own.
        /// </summary>
        public void setSourceWidgetBinaryData(string[][] data)
        {
            if (data == null)
            {
                return;
            }
            AddedValues = data[0];
            AddedDescrs = data[1];
        }
    }
}
