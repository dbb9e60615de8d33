namespace VelteLix
{
	/// <summary>
	/// List of file resources, created by tag.
	/// </summary>
	public interface FileResourceList : GenericModelEntityList<FileResource>
	{
	}
}
