namespace VelteLix
{
	/// <summary>
	/// Marker of the model objects that take part in studies.
	/// </summary>
	public interface StudyContainer
	{
	}
}
