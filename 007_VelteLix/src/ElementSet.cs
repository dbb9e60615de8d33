namespace VelteLix
{
	/// <summary>
	/// An element set; its calls are those of a variables node.
	/// </summary>
	public interface ElementSet : Expr
	{
	}
}
