using System;

namespace VelteLix
{
	/// <summary>
	/// Adds separate lists for errors and warnings. The problem list that is inherited covers both.
	/// </summary>
	public interface SolverProblemFeatureList: SolverFeatureList
	{
		/// <summary>
		/// Gets the name of the error features.
		/// </summary>
		/// <returns> The name of the error features. </returns>
		String[] errorNames();

		/// <summary>
		/// Gets the name of the warning features.
		/// </summary>
		/// <returns> The name of the warning features. </returns>
		String[] warningNames();
	}
}
