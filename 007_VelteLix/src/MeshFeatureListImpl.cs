/*
 * Lists mesh features on the engine side, inheriting list behaviour from PropFeatureListImpl over
 * PropFeature and adding create and move as forwarded calls.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshFeatureListImpl : PropFeatureListImpl<PropFeature>, MeshFeatureList
	{
	
		internal MeshFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
		
		
		
		public MeshFeature create(string tag, string oper)
		{
			return (MeshFeature)APIEngine.RunMethod(this, "create", new object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper});
		}
		
		public void move(string tag, int newPosition)
		{
			// The new position is sent as a PLInt-tagged int after the feature tag.
			APIEngine.RunMethod(this, "move", new object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition});
		}
	}
}
