using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A file to open or save, with the dialog's filter ("description|*.ext|..."), the filter chosen
    /// first (from 0) and the folder or file it opens at.
    /// </summary>
    public class NFileDialog : NDialog
    {
        public enum Type
        {
            OPEN,
            SAVE,
            SAVE_OVERWRITE
        }

        [JsonProperty("OperationType")]
        private Type operationType;

        [JsonProperty("Filter")]
        private string filter;

        public string StartLocation { get; set; }

        public int FilterIndex { get; set; }

        public Type GetOperationType()
        {
            return operationType;
        }

        public string GetFilter()
        {
            return filter;
        }
    }
}
