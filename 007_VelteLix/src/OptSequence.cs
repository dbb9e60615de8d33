/*
 * Groups the bound, gconstr, objective and scale OptFeature lists and a constraint list, each
 * reachable as a whole or by tag.
 */
using System;

namespace VelteLix
{
	public interface OptSequence: ModelEntity
	{
		OptFeatureList bound();
		OptFeature bound(String tag);
		ConstrList constr();
		Constr constr(String tag);
		OptFeatureList gconstr();
		OptFeature gconstr(String tag);
		OptFeatureList objective();
		OptFeature objective(String tag);
		OptFeatureList scale();
		OptFeature scale(String tag);
	}
}
