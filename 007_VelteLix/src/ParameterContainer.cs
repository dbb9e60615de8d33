using System;

namespace VelteLix
{
	/// <summary>
	/// Read-only view of the parameter names of a ModelEntity.
	/// </summary>
	public interface ParameterContainer
	{
		/// <summary>
		/// Check if there is a parameter for this ModelEntity.
		/// </summary>
		/// <param name="pname"> Name of the parameter. </param>
		/// <returns> true if it exists, otherwise false. </returns>
		Boolean hasParam(String pname);

		/// <summary>
		/// Returns all parameter keys in an array for this ModelEntity.
		/// </summary>
		/// <returns> array of names. </returns>
		String[] param();
	}
}
