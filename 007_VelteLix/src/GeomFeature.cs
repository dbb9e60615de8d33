/*
 * Declares a geometry feature that creates and looks up child features and returns a GeomSequence
 * from geom(). It reports object names, output selections and problem features, and exposes
 * integer-indexed vertex and edge editing calls. As a GeomMeshFeature it also carries build status
 * and error reporting.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomFeature : GeomMeshFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        GeomFeature create(string featureTag, string featureType);
        GeomObjectGroupSelection detail();
        void edgeDelete(int edge);
        /// <summary>
        /// edgeNew and vertexNew return an int, the same kind of index that edgeDelete,
        /// vertexDelete, vertexSnap and the disconnect calls take.
        /// </summary>
        int edgeNew();
        void endVertexDisconnect(int edge);
        GeomFeatureList feature();
        GeomFeature feature(string tag);
        GeomFeature find();
        GeomSequence geom();
        void importData();
        void importToTable();
        string[] objectNames();
        string[] outputSelection();
        GeomProblemFeatureList problem();
        GeomProblemFeature problem(string fTag);
        GeomObjectSelection selection(string name);
        void startVertexDisconnect(int edge);
        void updateCadParamTable(bool addParameters, bool overwriteValues);
        void vertexDelete(int vertex);
        int vertexNew();
        void vertexSnap(int vertex);
    }
}
