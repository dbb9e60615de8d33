/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// List of save point data; every member comes from the generic list base.
	/// </summary>
	public class SavePointDataListImpl: GenericModelEntityListImpl<SavePointData>, SavePointDataList
	{
		internal SavePointDataListImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
