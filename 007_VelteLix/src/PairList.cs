/*
 * Movable pair list, where create needs a tag, a type and a geometry, and optionally a dimension.
 */
using System;

namespace VelteLix
{
	public interface PairList: ModelEntityList<Pair>, IListMove
	{
		Pair create(String tag, String type, String geom);
		Pair create(String tag, String type, String geom, int dim);
	}
}
