namespace VelteLix
{
	/// <summary>
	/// List of element sets, created by tag.
	/// </summary>
	public interface ElementSetList : GenericModelEntityList<ElementSet>
	{
	}
}
