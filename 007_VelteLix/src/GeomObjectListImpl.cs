/*
 * List of GeomObject entries whose behaviour comes entirely from GenericModelEntityListImpl.
 */
namespace VelteLix
{
	public class GeomObjectListImpl : GenericModelEntityListImpl<GeomObject>, GeomObjectList 
	{
		internal GeomObjectListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
