namespace VelteLix
{
	/// <summary>
	/// A feature of a view.
	/// </summary>
	public interface ViewFeature : PropFeature
	{
	}
}
