using System;

namespace VelteLix
{
	/// <summary>
	/// A mechanism for creating probes through java
	/// </summary>
	public interface ProbeFeatureList: PropFeatureList<PropFeature>, IListMove
	{
		/// <summary>
		/// Creates a new probe
		/// </summary>
		/// <param name="tag"> the feature name
		///  </param>
		/// <param name="oper"> the feature id, specifying the probe type
		///  </param>
		/// <returns> the new feature
		///  </returns>
		ProbeFeature create(String tag, String oper);
	}
}
