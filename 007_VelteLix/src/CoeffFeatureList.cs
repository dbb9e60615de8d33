namespace VelteLix
{
	/// <summary>
	/// List of coefficient form features, created by tag.
	/// </summary>
	public interface CoeffFeatureList : GenericModelEntityList<CoeffFeature>
	{
	}
}
