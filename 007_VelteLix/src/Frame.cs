/*
 * Declares a frame holding coordinate names, a geometry tag and an sorder value. It links to its
 * geometry, material, mesh and spatial frames and has a matching boolean is...Frame test for each.
 * sshape gives FrameFeature children.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface Frame : ModelEntity, PrimitiveModelEntity
    {
        string[] coord();
        Frame coord(string[] coordlist);
        /// <summary>
        /// Targets one entry by index pos, whereas coord(string[]) takes the whole array.
        /// </summary>
        Frame coord(int pos, string coord);
        string geom();
        Frame geom(string gtag);
        Frame geometryFrame();
        string identifier();
        string[] inPlaneCoord();
        bool isGeometryFrame();
        bool isMaterialFrame();
        bool isMeshFrame();
        bool isSpatialFrame();
        Frame materialFrame();
        Frame meshFrame();
        int sorder();
        Frame sorder(int order);
        Frame spatialFrame();
        FrameFeatureList sshape();
        FrameFeature sshape(string tag);
        string varNameSuffix();
    }
}
