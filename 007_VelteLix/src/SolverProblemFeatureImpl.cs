/*
 * Gives solver problem features every SolverFeatureImpl method unchanged, adding only an internal
 * constructor that passes its three identifiers to the base.
 */
using VelteLix;
using VelteLix.ModelData;
using VelteLix.ModelData.Enums;
using VelteLix.Engine;

namespace VelteLix
{
	public class SolverProblemFeatureImpl : SolverFeatureImpl, SolverProblemFeature
	{
		
		internal SolverProblemFeatureImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation) { }
  	
	}
}
