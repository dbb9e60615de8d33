namespace VelteLix
{
	/// <summary>
	/// A list of property features of a model component.
	/// </summary>
	public interface ComponentPropFeatureList : PropFeatureList<PropFeature>
	{
	}
}
