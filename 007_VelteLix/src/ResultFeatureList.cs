using System;

namespace VelteLix
{
	/// <summary>
	/// A mechanism for creating data plot definitions through java
	/// </summary>
	public interface ResultFeatureList: PropFeatureList<PropFeature>, IListMove
	{
		/// <summary>
		/// Creates a new result.
		/// </summary>
		/// <param name="tag"> the feature name </param>
		/// <param name="type"> the feature id, specifying the result type (i.e. Loglog, Log, Linear, Polar) </param>
		/// <returns> the new feature </returns>
		ResultFeature create(String tag, String type);
	}
}
