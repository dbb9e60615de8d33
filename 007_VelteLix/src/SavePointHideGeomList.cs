namespace VelteLix
{
	/// <summary>
	/// List of the hidden geometry selections of a save point.
	/// </summary>
	public interface SavePointHideGeomList : HideGeomList
	{
	}
}
