/*
 * Declares a mesh sequence tied to a geometry tag. It holds MeshFeature steps run through run,
 * run(fname) and runCurrent, and exposes raw MeshData, export and GeomInfo. It also reports
 * element counts, volumes, quality and growth rates. Most volume, quality and count queries have
 * an all-types form and a type-string form, and stat() returns a MeshStatistics with matching
 * queries.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MeshSequence : ModelEntity, PrimitiveModelEntity
    {
        double autoMeshSize();
        MeshSequence autoMeshSize(double size);
        /// <summary>
        /// automatic(bool) returns void and pairs with isAutomatic, unlike autoMeshSize(double),
        /// which returns the sequence for chaining.
        /// </summary>
        void automatic(bool automatic);
        void clearMesh();
        MeshFeature create(string tag, string oper);
        string current();
        MeshSequence current(string fname);
        MeshData data();
        MeshExport export();
        string export(string filename);
        MeshFeatureList feature();
        MeshFeature feature(string fname);
        string geom();
        int[][] getElem(string type);
        int[][] getElem(string type, int position, int number);
        int[] getElemEntity(string type);
        int[] getElemEntity(string type, int position, int number);
        int[] getGeomEntities(string type);
        double getMaxGrowthRate();
        double getMaxVolume();
        double getMaxVolume(string type);
        double getMeanGrowthRate();
        double getMeanQuality();
        double getMeanQuality(string type);
        double getMinQuality();
        double getMinQuality(string type);
        double getMinVolume();
        double getMinVolume(string type);
        int getNumElem();
        int getNumElem(string type);
        int getNumVertex();
        /// <summary>
        /// getQualityDistr takes an int size and returns an int[]; the overload with a type string
        /// limits it to that type.
        /// </summary>
        int[] getQualityDistr(int size);
        int[] getQualityDistr(string type, int size);
        int getSDim();
        string[] getTypes();
        double[][] getVertex();
        double[][] getVertex(int position, int number);
        double getVolume();
        double getVolume(string type);
        bool hasProblems();
        bool hasSecondOrderElements();
        /// <summary>
        /// info() and infoCurrent() both return GeomInfo, giving the same query set that
        /// GeomSequence inherits.
        /// </summary>
        GeomInfo info();
        GeomInfo infoCurrent();
        bool isAutomatic();
        bool isComplete();
        bool isEmpty();
        string[] problems();
        void run();
        void run(string fname);
        void runCurrent();
        MeshStatistics stat();
    }
}
