namespace VelteLix
{
	/// <summary>
	/// Base of the result features (datasets, numerical features, tables, exports).
	/// </summary>
	public interface ResultBaseFeature : PropFeature
	{
	}
}
