namespace VelteLix
{
	/// <summary>
	/// A work plane feature of a geometry.
	/// </summary>
	public interface WorkPlaneFeature : GeomFeature
	{
	}
}
