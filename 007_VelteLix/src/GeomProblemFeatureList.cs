namespace VelteLix
{
	/// <summary>
	/// List of geometry problem features.
	/// </summary>
	public interface GeomProblemFeatureList : GeomFeatureList
	{
	}
}
