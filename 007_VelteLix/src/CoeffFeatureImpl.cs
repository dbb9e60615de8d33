using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a coefficient feature mapping correlation functions to a model of a medium (say fluid).
	/// </summary>
	public class CoeffFeatureImpl : ParameterEntityImpl, CoeffFeature
	{

		/// <summary>
		/// Adds no members; all parameter access is inherited from ParameterEntityImpl.
		/// </summary>
		internal CoeffFeatureImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
