namespace VelteLix
{
	/// <summary>
	/// The extra dimensions list of a model component.
	/// </summary>
	public interface ComponentExtraDimList : ExtraDimList
	{
	}
}
