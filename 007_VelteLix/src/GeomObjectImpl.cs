/*
 * Engine-backed geometry object wrapper that adds no members to GeomContainerImpl.
 */
namespace VelteLix
{
	public class GeomObjectImpl : GeomContainerImpl, GeomObject 
	{
		internal GeomObjectImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
