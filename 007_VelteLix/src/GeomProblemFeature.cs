namespace VelteLix
{
	/// <summary>
	/// A geometry feature that reports a problem (an error or a warning).
	/// </summary>
	public interface GeomProblemFeature : GeomFeature
	{
	}
}
