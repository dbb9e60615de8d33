/*
 * Hide-draw selection wrapper adding no members to LocalGeomObjectSelectionImpl.
 */
namespace VelteLix
{
	public class HideDrawImpl : LocalGeomObjectSelectionImpl, HideDraw 
	{
		internal HideDrawImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
