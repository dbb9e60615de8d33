namespace VelteLix
{
	/// <summary>
	/// A geometric selection local to its feature.
	/// </summary>
	public interface LocalGeomObjectSelection : GeomObjectSelection
	{
	}
}
