namespace VelteLix
{
	/// <summary>
	/// Hide-draw entry; a local geometric selection.
	/// </summary>
	public interface HideDraw : LocalGeomObjectSelection
	{
	}
}
