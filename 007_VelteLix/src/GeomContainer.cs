namespace VelteLix
{
	/// <summary>
	/// A geometry object that holds other geometry objects.
	/// </summary>
	public interface GeomContainer : GeomInfo
	{
	}
}
