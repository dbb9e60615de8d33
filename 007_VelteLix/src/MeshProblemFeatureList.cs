namespace VelteLix
{
	/// <summary>
	/// List of mesh problem features.
	/// </summary>
	public interface MeshProblemFeatureList : MeshFeatureList
	{
	}
}
