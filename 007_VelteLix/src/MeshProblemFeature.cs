namespace VelteLix
{
	/// <summary>
	/// A mesh feature that reports a problem (an error or a warning).
	/// </summary>
	public interface MeshProblemFeature : MeshFeature
	{
	}
}
