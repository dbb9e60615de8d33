/*
 * Gives a BEM feature access to one of its local selections by name, through a single engine call
 * whose reply is cast to LocalSelection.
 */
namespace VelteLix
{
  public class BEMFeatureImpl : PropFeatureImpl, BEMFeature 
  {
      internal BEMFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      public LocalSelection selection(string name)
      {
          return (LocalSelection)VelteLix.Engine.APIEngine.
              RunMethod(this, "selection", (int)VelteLix.Engine.APIConstants.PLString, name);
      }
  }
}
