namespace VelteLix
{
	/// <summary>
	/// A solver feature that reports a problem (an error or a warning).
	/// </summary>
	public interface SolverProblemFeature : SolverFeature
	{
	}
}
