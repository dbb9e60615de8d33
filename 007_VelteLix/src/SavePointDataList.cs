namespace VelteLix
{
	/// <summary>
	/// List of save points, created by tag.
	/// </summary>
	public interface SavePointDataList : GenericModelEntityList<SavePointData>
	{
	}
}
