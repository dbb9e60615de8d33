namespace VelteLix
{
	/// <summary>
	/// List of constraint features, created by tag.
	/// </summary>
	public interface ConstrFeatureList : GenericModelEntityList<ConstrFeature>
	{
	}
}
