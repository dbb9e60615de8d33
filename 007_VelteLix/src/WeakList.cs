namespace VelteLix
{
	/// <summary>
	/// List of weak form nodes, created by tag.
	/// </summary>
	public interface WeakList : GenericModelEntityList<Weak>
	{
	}
}
