using System;

namespace VelteLix
{
	/// <summary>
	/// problemNames lists the names of problem features, both errors and warnings.
	/// </summary>
	public interface SolverFeatureList: PropFeatureList<PropFeature>, IListMove
	{
		/// <summary>
		/// Creates a new solver.
		/// </summary>
		/// <param name="tag"> The name of the solver. </param>
		/// <param name="type"> The type of solver. </param>
		/// <returns> The new solver function. </returns>
		SolverFeature create(String tag, String type);

		/// <summary>
		/// Gets the name of the problem features.
		/// </summary>
		/// <returns> The name of the solver function </returns>
		String[] problemNames();
	}
}
