using System;

namespace VelteLix
{
	/// <summary>
	/// A high-level object for reports.
	/// </summary>
	public interface ReportFeature: ResultBaseFeature
	{
		/// <summary>
		/// Create a new report
		/// </summary>
		/// <param name="tag"> the tag to create </param>
		/// <param name="type"> type the type </param>
		/// <returns> the new report </returns>
		ReportFeature create(String tag, String type);
		/// <summary>
		/// Access all Report features
		/// </summary>
		/// <returns> the Report feature list </returns>
		ReportFeatureList feature();
		/// <summary>
		/// Get a Report Feature object based on a string specifying a name. 
		/// </summary>
		/// <param name="tag"> the entity name </param>
		/// <returns> the feature </returns>
		ReportFeature feature(String tag);
		/// <summary>
		/// Run the report.
		/// </summary>
		void run();
	}
}
