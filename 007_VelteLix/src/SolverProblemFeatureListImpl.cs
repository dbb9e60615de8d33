/*
 * Extends the solver feature list with two argument-free calls that fetch error and warning names
 * as string arrays; create, problemNames and move are inherited from SolverFeatureListImpl.
 */
using VelteLix;
using VelteLix.ModelData;
using VelteLix.ModelData.Enums;
using VelteLix.Engine;

namespace VelteLix
{
	public class SolverProblemFeatureListImpl : SolverFeatureListImpl, SolverProblemFeatureList
	{
		
		internal SolverProblemFeatureListImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation) { }
  		
		
		public string[] errorNames()
		{
			return (string[]) APIEngine.RunMethod(this, "errorNames" );
		}
		public string[] warningNames()
		{
			return (string[]) APIEngine.RunMethod(this, "warningNames" );
		}
	}
}
