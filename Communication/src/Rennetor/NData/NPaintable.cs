using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// Something the client paints: its tag, size and place; the JSON names its class in "Type".
    /// </summary>
    [JsonConverter(typeof(NDataConverter))]
    public class NPaintable
    {
        public string PaintableTag { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int XRel { get; set; }

        public int YRel { get; set; }

        public bool IsVisible { get; set; }
    }
}
