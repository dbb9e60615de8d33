/*
 * Feature wrapper for subsequence calls that inherits all behaviour from GeomFeatureImpl.
 */
namespace VelteLix
{
	public class GeomSubsequenceCallFeatureImpl : GeomFeatureImpl, GeomSubsequenceCallFeature 
	{
		internal GeomSubsequenceCallFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
