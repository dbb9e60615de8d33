using System.Collections.Generic;

namespace Rennetor.LiveLink.AutoCAD.Dwg
{
    public interface IGeometryExtractor
    {
        /// <returns>the files written for the drawing's geometry (see GeometryExtractor)</returns>
        IEnumerable<string> GetGeometry(string assocfilename, bool assocFaces, bool assocEdges, bool assocVertices,
                                        bool objectTypeSolid, bool objectTypeSurface, bool objectTypeCurve, bool objectTypePoint);

        /// <summary>Why the last export wrote nothing, or null.</summary>
        string LastError { get; }
    }
}
