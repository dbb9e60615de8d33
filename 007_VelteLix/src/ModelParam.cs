namespace VelteLix
{
	/// <summary>
	/// The global parameters of a model.
	/// </summary>
	public interface ModelParam : ParamBase
	{
	}
}
