namespace VelteLix
{
	/// <summary>
	/// List of geometry objects.
	/// </summary>
	public interface GeomObjectList : GenericModelEntityList<GeomObject>
	{
	}
}
