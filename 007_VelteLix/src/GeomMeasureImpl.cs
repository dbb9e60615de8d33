/*
 * Provides the same measurement getters as the final-measure wrapper, each an engine call with an
 * empty argument array, but selection here is cast to GeomObjectSelection instead of
 * MeshSelection.
 */
namespace VelteLix {
public class GeomMeasureImpl : ModelEntityImpl, GeomMeasure
{
   internal GeomMeasureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }
public double getBoundaryVolume() {
      return (double) VelteLix.Engine.APIEngine.RunMethod(this, "getBoundaryVolume", new object[]{});
   }

/// <summary>
/// Casts to int[], not a single count.
/// </summary>
public int[] getNEntities() {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getNEntities", new object[]{});
   }

   public double getVolume() {
      return (double) VelteLix.Engine.APIEngine.RunMethod(this, "getVolume", new object[]{});
   }

/// <summary>
/// Casts to a flat double[], whereas the geometry-info coordinate getters expect double[][].
/// </summary>
public double[] getVtxCoord() {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "getVtxCoord", new object[]{});
   }

public double[] getVtxDistance() {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "getVtxDistance", new object[]{});
   }

   public GeomObjectSelection selection() {
      return (GeomObjectSelection) VelteLix.Engine.APIEngine.RunMethod(this, "selection", new object[]{});
   }
}
}
