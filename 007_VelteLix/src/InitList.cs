namespace VelteLix
{
	/// <summary>
	/// List of initial value nodes, created by tag.
	/// </summary>
	public interface InitList : GenericModelEntityList<Init>
	{
	}
}
