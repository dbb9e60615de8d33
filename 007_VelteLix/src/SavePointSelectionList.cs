namespace VelteLix
{
	/// <summary>
	/// List of the selections of a save point.
	/// </summary>
	public interface SavePointSelectionList : SelectionList
	{
	}
}
