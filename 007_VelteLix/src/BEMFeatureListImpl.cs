/*
 * Lets the list of BEM features make a new one. create sends tag and type, both string-coded, to
 * the engine and casts the reply to BEMFeature.
 */
namespace VelteLix
{
  public class BEMFeatureListImpl : PropFeatureListImpl<PropFeature>, BEMFeatureList 
  {
      internal BEMFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public BEMFeature create(string tag, string type)
      {
          return (BEMFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type);
      }
  }
}
