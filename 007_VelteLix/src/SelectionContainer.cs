namespace VelteLix
{
	/// <summary>
	/// Marker of the model objects that can hold selections.
	/// </summary>
	public interface SelectionContainer
	{
	}
}
