/*
 * Declares mesh statistics that mirror the MeshSequence queries, with a quality measure string and
 * type descriptions. Each volume, quality and element-count query has an all-types form and a
 * per-type form, while the growth-rate getters have no per-type form.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface MeshStatistics : SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        /// <summary>
        /// getMaxDimension takes a type string and, unlike the other getters, has no all-types
        /// form.
        /// </summary>
        int getMaxDimension(string type);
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
        int[] getQualityDistr(int size);
        int[] getQualityDistr(string type, int size);
        string getQualityMeasure();
        string[] getTypeDescriptions();
        string[] getTypes();
        double getVolume();
        double getVolume(string type);
        bool isComplete();
        bool isEmpty();
        /// <summary>
        /// setQualityMeasure returns MeshStatistics, so a measure can be set and a quality query
        /// chained in one expression.
        /// </summary>
        MeshStatistics setQualityMeasure(string measure);
    }
}
