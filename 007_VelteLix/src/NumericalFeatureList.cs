/*
 * Movable numerical feature list, where create takes a tag and an operation type.
 */
using System;

namespace VelteLix
{
	
	public interface NumericalFeatureList: PropFeatureList<PropFeature>, IListMove
	{
		NumericalFeature create(String tag, String oper);
		void run();
	}
}
