namespace VelteLix
{
	/// <summary>
	/// A geometry feature that calls a geometry subsequence.
	/// </summary>
	public interface GeomSubsequenceCallFeature : GeomFeature
	{
	}
}
