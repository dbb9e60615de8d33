/*
 * Feature list for problem features that adds nothing beyond GeomFeatureListImpl and an internal
 * constructor.
 */
namespace VelteLix
{
	/// <summary>	
	/// Implementation of object GeomProblemFeatureList   
	/// </summary>
	public class GeomProblemFeatureListImpl : GeomFeatureListImpl, GeomProblemFeatureList 
	{
				internal GeomProblemFeatureListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}
	}
}
