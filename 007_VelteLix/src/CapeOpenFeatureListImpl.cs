/*
 * Builds on the function-feature list so that create sends tag and oper to the engine and returns
 * the new entry typed as a CapeOpenFeature.
 */
namespace VelteLix
{
  public class CapeOpenFeatureListImpl : FunctionFeatureListImpl, CapeOpenFeatureList 
  {
      internal CapeOpenFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public CapeOpenFeature create(string tag, string oper)
      {
          return (CapeOpenFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, oper);
      }
  }
}
