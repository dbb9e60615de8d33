/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Adds nothing to the hide geometry list base beyond its interface.
	/// </summary>
	public class SavePointHideGeomListImpl: HideGeomListImpl, SavePointHideGeomList
	{
		internal SavePointHideGeomListImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
