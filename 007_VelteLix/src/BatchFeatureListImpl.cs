/*
 * Adds create and move to the generic list of batch features, each forwarded as one engine call.
 */
namespace VelteLix
{
  public class BatchFeatureListImpl : PropFeatureListImpl<PropFeature>, BatchFeatureList 
  {
      internal BatchFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public BatchFeature create(string tag, string oper)
      {
          return (BatchFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, oper);
      }

      public void move(string tag, int newPosition)
      {
          // The tag is sent as a PLString pair and the target position as a PLInt pair.
          // newPosition is not range-checked here, so the engine decides what an out-of-range
          // value does.
          VelteLix.Engine.APIEngine.
              RunMethod(this, "move", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition);
      }
  }
}
