/*
 * Movable list of multigrid levels, each created from a tag alone.
 */
using System;

namespace VelteLix
{
	public interface MultigridLevelList: PropFeatureList<PropFeature>, IListMove
	{
		MultigridLevel create(String tag);
	}
}
