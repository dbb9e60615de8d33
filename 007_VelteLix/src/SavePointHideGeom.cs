namespace VelteLix
{
	/// <summary>
	/// A hidden geometry selection of a save point.
	/// </summary>
	public interface SavePointHideGeom : HideGeom
	{
	}
}
