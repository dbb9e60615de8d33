namespace VelteLix
{
	/// <summary>
	/// List of integration rule features.
	/// </summary>
	public interface IntRuleFeatureList : GenericModelEntityList<IntRuleFeature>
	{
	}
}
