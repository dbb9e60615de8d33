namespace VelteLix
{
	/// <summary>
	/// A mesh export feature.
	/// </summary>
	public interface MeshExport : PropFeature
	{
	}
}
