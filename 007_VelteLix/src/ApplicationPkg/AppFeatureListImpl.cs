/*
 * Adds a create call to the generic property-feature list. It sends tag and oper, each preceded by
 * its PLString code, and returns the new entry cast as an AppFeature.
 */
namespace VelteLix.ApplicationPkg
{
  public class AppFeatureListImpl : PropFeatureListImpl<PropFeature>, AppFeatureList 
  {
      internal AppFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public AppFeature create(string tag, string oper)
      {
          return (AppFeature)VelteLix.Engine.APIEngine.
              RunMethod(this, "create", (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, oper);
		}
  }
}
