namespace VelteLix
{
	/// <summary>
	/// The variables list of a model component.
	/// </summary>
	public interface ComponentExprList : ExprList
	{
	}
}
