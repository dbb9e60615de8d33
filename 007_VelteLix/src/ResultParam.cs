namespace VelteLix
{
	/// <summary>
	/// The parameters of the results.
	/// </summary>
	public interface ResultParam : ParamBase
	{
	}
}
