/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// List of saved geometries; every member comes from the generic list base.
	/// </summary>
	public class SavePointGeomListImpl: GenericModelEntityListImpl<SavePointGeom>, SavePointGeomList
	{
		internal SavePointGeomListImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
