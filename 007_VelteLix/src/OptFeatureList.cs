/*
 * List of optimization features, each created from a tag alone.
 */
using System;

namespace VelteLix
{
	public interface OptFeatureList: PropFeatureList<PropFeature>
	{
		OptFeature create(String tag);
	}
}
