using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a meta class for lists of extra dimensions.
	/// </summary>
	public class ExtraDimListImpl : PropFeatureListImpl<PropFeature>, ExtraDimList
   {

      /// <summary>
      /// The list derives from PropFeatureListImpl, yet create returns ExtraDimFeature.
      /// </summary>
      internal ExtraDimListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
      {
      }

      /// <summary>
      /// Adds a new extra dimension of the type type to the list of extra dimension features.
      /// </summary>
      public ExtraDimFeature create(string tag, string type)
      {
         // The bridge result is cast to ExtraDimFeature, and this throws on any other entity type.
         return (ExtraDimFeature)VelteLix.Engine.APIEngine.RunMethod(this, "create", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLString, type });
      }

      /// <summary>
      /// Move the Entity associated with tag tag to newPosition.
      /// </summary>
      public void move(string tag, int newPosition)
      {
         // The call is forwarded unchanged to the remote move.
         VelteLix.Engine.APIEngine.RunMethod(this, "move", new object[] { (int)VelteLix.Engine.APIConstants.PLString, tag, (int)VelteLix.Engine.APIConstants.PLInt, newPosition });
      }

   }
}
