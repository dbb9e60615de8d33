using System.Collections.Generic;

namespace Rennetor.CadInterface.Geometry
{
    /// <summary>
    /// The entities of one exported body by the id written for them (their transient key).
    /// </summary>
    public class GeomEntityDictionary : Dictionary<int, object>
    {
    }
}
