namespace VelteLix
{
	/// <summary>
	/// The geometries list of a model component.
	/// </summary>
	public interface ComponentGeomList : GeomList
	{
	}
}
