namespace VelteLix
{
	/// <summary>
	/// The selections list of a model component.
	/// </summary>
	public interface ComponentSelectionList : SelectionList
	{
	}
}
