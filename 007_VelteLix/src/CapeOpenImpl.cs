/*
 * Serves as the entry point to CAPE-OPEN features and derives straight from ModelEntityImpl.
 * create makes a feature, feature() returns the whole list and feature(tag) one entry, each
 * through a single call to APIEngine.RunMethod.
 */
namespace VelteLix
{
  public class CapeOpenImpl : ModelEntityImpl, CapeOpen 
  {
      internal CapeOpenImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public CapeOpenFeature create(string tag, string oper)
      {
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
          // Shares the engine name "feature" with the list form and differs only by its PLString
          // argument.
          return (CapeOpenFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "feature", (int)VelteLix.Engine.APIConstants.PLString, tag);
      }
  }
}
