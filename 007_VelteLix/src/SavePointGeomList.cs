namespace VelteLix
{
	/// <summary>
	/// List of the geometries of a save point.
	/// </summary>
	public interface SavePointGeomList : GenericModelEntityList<SavePointGeom>
	{
	}
}
