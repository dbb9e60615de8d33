namespace VelteLix
{
	/// <summary>
	/// A save point.
	/// </summary>
	public interface SavePoint : PrimitiveModelEntity
	{
	}
}
