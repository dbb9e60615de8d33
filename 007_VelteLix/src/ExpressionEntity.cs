namespace VelteLix
{
	/// <summary>
	/// A selection entity that holds named expressions.
	/// </summary>
	public interface ExpressionEntity : SelectionEntity, ExpressionBase
	{
	}
}
