/*
 * Extends a function feature with CAPE-OPEN calls: making and reading child features, and storing
 * persistence data. Each method is one forwarded engine call whose reply is cast to a CAPE-OPEN
 * type.
 */
namespace VelteLix
{
  public class CapeOpenFeatureImpl : FunctionFeatureImpl, CapeOpenFeature 
  {
      internal CapeOpenFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public CapeOpenFeature create(string tag, string oper)
      {
          // The same tag and oper pair as the inherited create is sent, but the reply is typed as
          // CapeOpenFeature.
          return (CapeOpenFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, oper);
      }

      public CapeOpenFeatureList feature()
      {
          return (CapeOpenFeatureList)VelteLix.Engine.APIEngine.
              RunMethod(this, "feature");
      }

      public CapeOpenFeature feature(string tag)
      {
          return (CapeOpenFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "feature", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }

      public CapeOpenFeature storePersistenceData()
      {
          // Returns a CapeOpenFeature rather than nothing, so a caller can continue with further
          // calls on the result.
          return (CapeOpenFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "storePersistenceData");
      }
  }
}
