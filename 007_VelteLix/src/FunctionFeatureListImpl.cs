/*
 * Adds create and move to the generic list of function features. Both are single engine calls with
 * typed argument pairs.
 */
namespace VelteLix
{
  public class FunctionFeatureListImpl : PropFeatureListImpl<PropFeature>, FunctionFeatureList 
  {
      internal FunctionFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public FunctionFeature create(string tag, string oper)
      {
          return (FunctionFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, oper);
      }

      public void move(string tag, int newPosition)
      {
          // The tag goes first as a PLString pair, then newPosition as a PLInt pair. The position
          // is not checked here, so bounds are left to the engine.
          VelteLix.Engine.APIEngine.
              RunMethod(this, "move", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition);
      }
  }
}
