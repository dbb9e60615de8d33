/*
 * Builds on the generic property feature list to create geometry features at the end or after a
 * given tag, and to move a feature to a new position by tag, all as engine calls.
 */
namespace VelteLix {
public class GeomFeatureListImpl : PropFeatureListImpl<PropFeature>, GeomFeatureList
{
   internal GeomFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) {  }
/// <summary>
/// The result is cast to GeomFeature even though the base list is typed on PropFeature.
/// </summary>
public GeomFeature create(string featureTag, string featureType) {
      return (GeomFeature) VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[]{(int)VelteLix.Engine.APIConstants.PLString, featureTag, (int)VelteLix.Engine.APIConstants.PLString, featureType});
   }

/// <summary>
/// Sends three PLString pairs in order: feature tag, feature type, then the tag to insert after.
/// </summary>
public GeomFeature createAfter(string featureTag, string featureType, string positionTag) {
      return (GeomFeature) VelteLix.Engine.APIEngine.RunMethod(this, "createAfter", new object[]{(int)VelteLix.Engine.APIConstants.PLString, featureTag, (int)VelteLix.Engine.APIConstants.PLString, featureType, (int)VelteLix.Engine.APIConstants.PLString, positionTag});
   }

/// <summary>
/// The pairs mix types: the tag goes behind PLString and the position behind PLInt.
/// </summary>
public void move(string tag, int newPosition) {
      VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[]{(int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition});
   }
}
}
