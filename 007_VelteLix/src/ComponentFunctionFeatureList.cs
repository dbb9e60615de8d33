namespace VelteLix
{
	/// <summary>
	/// The functions list of a model component.
	/// </summary>
	public interface ComponentFunctionFeatureList : FunctionFeatureList
	{
	}
}
