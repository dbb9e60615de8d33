/*
 * Wraps a defeaturing object whose two calls remove features by tag through the engine, each
 * returning the engine's reply cast to GeomFeature.
 */
namespace VelteLix {
public class GeomDefeatureImpl : GeomFeatureImpl, GeomDefeature
{
   internal GeomDefeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }
public GeomFeature delete(string tag) {
      return (GeomFeature) VelteLix.Engine.APIEngine.RunMethod(this, "delete", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
   }

/// <summary>
/// Same argument layout as delete; only the operation name sent differs.
/// </summary>
public GeomFeature deleteAll(string tag) {
      return (GeomFeature) VelteLix.Engine.APIEngine.RunMethod(this, "deleteAll", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag});
   }
}
}
