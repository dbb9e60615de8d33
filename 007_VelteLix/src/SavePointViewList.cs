namespace VelteLix
{
	/// <summary>
	/// List of the views of a save point.
	/// </summary>
	public interface SavePointViewList : ViewList
	{
	}
}
