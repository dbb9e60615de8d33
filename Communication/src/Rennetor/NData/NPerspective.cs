using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A perspective (an arrangement of views) by its id, with the parts of its layout that hold
    /// views.
    /// </summary>
    public class NPerspective
    {
        public string PerspectiveID { get; set; }

        public List<NPerspectiveGroup> Groups { get; set; } = new List<NPerspectiveGroup>();
    }
}
