namespace VelteLix
{
	/// <summary>
	/// A feature of a diagram.
	/// </summary>
	public interface DiagramFeature : PropFeature
	{
	}
}
