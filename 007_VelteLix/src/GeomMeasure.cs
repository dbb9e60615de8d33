/*
 * Declares measurements on a GeomObjectSelection: volume, boundary volume, entity counts, and
 * vertex coordinate and distance arrays.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomMeasure : ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        double getBoundaryVolume();
        int[] getNEntities();
        double getVolume();
        double[] getVtxCoord();
        double[] getVtxDistance();
        GeomObjectSelection selection();
    }
}
