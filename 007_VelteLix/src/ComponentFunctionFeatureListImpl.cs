using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a list of function features as part of a model component.
	/// </summary>
	public class ComponentFunctionFeatureListImpl : FunctionFeatureListImpl, ComponentFunctionFeatureList
	{

		/// <summary>
		/// All behaviour comes from FunctionFeatureListImpl.
		/// </summary>
		internal ComponentFunctionFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
