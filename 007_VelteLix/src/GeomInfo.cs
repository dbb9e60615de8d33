/*
 * Declares queries on geometry: entity counts, bounding box, adjacency between dimensions, and
 * point evaluation on edges and faces. Edge evaluators take an edge index plus a double[] of
 * parameters, and face evaluators take a face index plus a double[][] of parameters.
 * edgeParamRange and faceParamRange return the ranges for those parameters.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomInfo : ModelEntity, PrimitiveModelEntity
    {
        void check();
        double[] edgeCurvature(int edge, double[] s);
        double[][] edgeDDDX(int edge, double[] s);
        double[][] edgeDDX(int edge, double[] s);
        double[][] edgeDX(int edge, double[] s);
        double[] edgeMaxFaceAngle(int[] edge, int[] face1, int[] face2);
        double[][] edgeNormal(int edge, double[] s);
        double[] edgeParamRange(int edge);
        double[] edgeTorsion(int edge, double[] s);
        double[][] edgeX(int edge, double[] featureTag);
        bool exists();
        /// <summary>
        /// Face results gain an array rank with each derivative order: faceX returns double[][],
        /// faceDX returns double[][][], and faceDDX returns double[][][][].
        /// </summary>
        double[][][][] faceDDX(int face, double[][] param);
        double[][][] faceDX(int face, double[][] param);
        double[][][] faceFF1(int face, double[][] param);
        double[][][] faceFF2(int face, double[][] param);
        double[] faceGaussCurvature(int face, double[][] param);
        double[] faceMeanCurvature(int face, double[][] param);
        double[][] faceNormal(int face, double[][] param);
        double[] faceParamRange(int face);
        double[][] faceX(int face, double[][] param);
        /// <summary>
        /// Each adjacency query comes as a full int[][] table from fromDim to toDim, or, with
        /// fromIdx, as a single int[] row. The Ext, Orient and ExtOrient variants follow the same
        /// pairing, while getAdjSparse has only the table form.
        /// </summary>
        int[][] getAdj(int fromDim, int toDim);
        int[] getAdj(int fromDim, int toDim, int fromIdx);
        int[][] getAdjExt(int fromDim, int toDim);
        int[] getAdjExt(int fromDim, int toDim, int fromIdx);
        int[][] getAdjExtOrient(int fromDim, int toDim);
        int[] getAdjExtOrient(int fromDim, int toDim, int fromIdx);
        int[][] getAdjOrient(int fromDim, int toDim);
        int[] getAdjOrient(int fromDim, int toDim, int fromIdx);
        int[][] getAdjSparse(int fromDim, int toDim);
        double[] getBoundingBox();
        double[][] getEdge();
        double[][] getFace();
        int getNBoundaries();
        int getNDomains();
        int getNEdges();
        /// <summary>
        /// getNEntities and getNEntitiesMesh return counts as arrays, alongside the single-count
        /// getters for vertices, edges, faces, boundaries, domains and finite voids.
        /// </summary>
        int[] getNEntities();
        int[] getNEntitiesMesh();
        int getNFaces();
        int getNFiniteVoids();
        int getNVertices();
        double[][] getPEdge();
        double[][] getPVertex();
        double[] getSD();
        int getSDim();
        int[][] getStartEnd();
        string getType();
        int[][] getUpDown();
        int[][] getUpDownExt();
        double[][] getVertex();
        double[][] getVertexCoord();
        int[] getVertexDomain();
        double[][] getVtx();
        bool hasCadRep();
        bool voidsAreLabeled();
    }
}
