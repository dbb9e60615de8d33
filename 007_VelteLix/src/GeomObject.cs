namespace VelteLix
{
	/// <summary>
	/// A geometry object.
	/// </summary>
	public interface GeomObject : GeomContainer
	{
	}
}
