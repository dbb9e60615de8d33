namespace VelteLix
{
	/// <summary>
	/// A view of a save point.
	/// </summary>
	public interface SavePointView : View
	{
	}
}
