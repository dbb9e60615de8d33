using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A panel of its size drawn by its paintables (e.g. a quality histogram).
    /// </summary>
    public class NPaintPanel : NWidget
    {
        public List<NPaintable> Paintables { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
