namespace VelteLix
{
	/// <summary>
	/// Base of the geometry information nodes.
	/// </summary>
	public interface GeomInfoBase : GeomInfo
	{
	}
}
