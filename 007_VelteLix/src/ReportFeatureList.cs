using System;

namespace VelteLix
{
	/// <summary>
	/// A mechanism for creating Reports through java
	/// </summary>
	public interface ReportFeatureList: PropFeatureList<PropFeature>, IListMove
	{
		/// <summary>
		/// Creates a new report
		/// </summary>
		/// <param name="tag"> the feature name
		///  </param>
		/// <param name="type"> the feature id, specifying the type of report
		///  </param>
		/// <returns> the new feature
		///  </returns>
		ReportFeature create(String tag, String type);
	}
}
