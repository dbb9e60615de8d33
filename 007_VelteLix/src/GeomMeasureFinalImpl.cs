/*
 * Reads measurement results from the engine: volumes, entity counts, vertex coordinates and
 * distances, plus the measured selection. Each getter is an engine call with an empty argument
 * array and a cast reply. The getters match the sibling measure wrapper except that selection is
 * cast to MeshSelection.
 */
namespace VelteLix {
public class GeomMeasureFinalImpl : ModelEntityImpl, GeomMeasureFinal
{
   internal GeomMeasureFinalImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }
/// <summary>
/// The reply is unboxed to double, so the engine must return a boxed double; a null reply throws at
/// the cast.
/// </summary>
public double getBoundaryVolume() {
      return (double) VelteLix.Engine.APIEngine.RunMethod(this, "getBoundaryVolume", new object[]{});
   }

public int[] getNEntities() {
      return (int[]) VelteLix.Engine.APIEngine.RunMethod(this, "getNEntities", new object[]{});
   }

   public double getVolume() {
      return (double) VelteLix.Engine.APIEngine.RunMethod(this, "getVolume", new object[]{});
   }

public double[] getVtxCoord() {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "getVtxCoord", new object[]{});
   }

public double[] getVtxDistance() {
      return (double[]) VelteLix.Engine.APIEngine.RunMethod(this, "getVtxDistance", new object[]{});
   }

   public MeshSelection selection() {
      return (MeshSelection) VelteLix.Engine.APIEngine.RunMethod(this, "selection", new object[]{});
   }
}
}
