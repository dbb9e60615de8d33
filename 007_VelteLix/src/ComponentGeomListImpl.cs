using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a list of geometries as part of a model component.
	/// </summary>
	public class ComponentGeomListImpl : GeomListImpl, ComponentGeomList
	{

		/// <summary>
		/// Adds nothing beyond GeomListImpl.
		/// </summary>
		internal ComponentGeomListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
