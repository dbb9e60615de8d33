using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A dialog the server asks the client to show; the JSON names the dialog's class in "Type".
    /// </summary>
    [JsonConverter(typeof(NDataConverter))]
    public class NDialog
    {
        public string Title { get; set; }
    }
}
