/*
 * Has the same measurements as GeomMeasure, except that selection() returns a MeshSelection
 * instead of a GeomObjectSelection.
 */
using VelteLix.PhysicsPkg;
namespace VelteLix
{
    public interface GeomMeasureFinal : ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        double getBoundaryVolume();
        int[] getNEntities();
        double getVolume();
        double[] getVtxCoord();
        double[] getVtxDistance();
        MeshSelection selection();
    }
}
