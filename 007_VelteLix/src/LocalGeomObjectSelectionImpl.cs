/*
 * Local selection wrapper adding nothing to GeomObjectSelectionImpl beyond an internal
 * constructor.
 */
namespace VelteLix
{
	public class LocalGeomObjectSelectionImpl : GeomObjectSelectionImpl, LocalGeomObjectSelection 
	{
				internal LocalGeomObjectSelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
