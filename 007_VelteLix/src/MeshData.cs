/*
 * Declares raw mesh data: vertices as double[][] and, per type string, elements as int[][] with an
 * int[] of entities. Each getter has a whole-array form and a form taking position and number.
 * Each setter has a whole-array form and a form taking a position. clearData, createMesh and
 * transferMesh are void actions.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MeshData : PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        void clearData();
        void createMesh();
        int[][] getElem(string type);
        /// <summary>
        /// The (position, number) overloads mirror the whole-array reads with two added int
        /// arguments; getVertex and getElemEntity follow the same pattern.
        /// </summary>
        int[][] getElem(string type, int position, int number);
        int[] getElemEntity(string type);
        int[] getElemEntity(string type, int position, int number);
        int getNumElem(string type);
        int getNumVertex();
        string[] getTypes();
        double[][] getVertex();
        double[][] getVertex(int position, int number);
        MeshData setElem(string type, int[][] elem);
        MeshData setElem(string type, int position, int[][] elem);
        MeshData setElemEntity(string type, int[] elem);
        MeshData setElemEntity(string type, int position, int[] elem);
        MeshData setVertex(double[][] vtx);
        MeshData setVertex(int position, double[][] vtx);
        void transferMesh();
        void transferMesh(string tag);
    }
}
