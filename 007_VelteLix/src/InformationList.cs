namespace VelteLix
{
	/// <summary>
	/// List of information nodes.
	/// </summary>
	public interface InformationList : GenericModelEntityList<Information>
	{
	}
}
