namespace VelteLix
{
	/// <summary>
	/// A feature of a coefficient form; its calls are those of a parameter entity.
	/// </summary>
	public interface CoeffFeature : ParameterEntity
	{
	}
}
