/*
 * Creates Shape entries in the list by passing the tag and the frame tag, each after its PLString
 * type code, to APIEngine.RunMethod and casting the result to Shape.
 */
using VelteLix;
using VelteLix.ModelData;
using VelteLix.ModelData.Enums;
using VelteLix.Engine;

namespace VelteLix
{
	public class ShapeListImpl : ModelEntityListImpl<Shape>, ShapeList
	{
		
		internal ShapeListImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation) { }
  		
		
		public Shape create(string tag, string frameTag)
		{
			return (Shape) APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, frameTag );
		}
	}
}
