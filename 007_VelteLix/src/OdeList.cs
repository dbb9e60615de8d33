namespace VelteLix
{
	/// <summary>
	/// List of global equations nodes, created by tag.
	/// </summary>
	public interface OdeList : GenericModelEntityList<Ode>
	{
	}
}
