using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a list of coefficient features predefined.
	/// </summary>
	public class CoeffFeatureListImpl : GenericModelEntityListImpl<CoeffFeature>, CoeffFeatureList
	{

		/// <summary>
		/// Fixes the element type to CoeffFeature, so create returns a CoeffFeature.
		/// </summary>
		internal CoeffFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
