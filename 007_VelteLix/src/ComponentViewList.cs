namespace VelteLix
{
	/// <summary>
	/// The views list of a model component.
	/// </summary>
	public interface ComponentViewList : ViewList
	{
	}
}
