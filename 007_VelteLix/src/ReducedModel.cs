using System;

namespace VelteLix
{
	/// <summary>
	/// Reduced-model objects are grouped into controls, inputs, outputs, states, parameters,
	/// matrices and vectors. Each group's getter returns tags, and the values are passed as
	/// Strings.
	/// </summary>
	public interface ReducedModel: ModelEntity
	{
		/// <summary>
		/// Get an array of the tags of objects that are classified as "controls" in this reduced model.
		/// </summary>
		/// <returns> array of tags </returns>
		String[] getControls();

		/// <summary>
		/// Returns an array of descriptions for the given set of tags.
		/// </summary>
		/// <param name="names"> Tags to get the descriptions for </param>
		/// <returns> array of descriptions </returns>
		String[] getDescriptions(String[] names);

		/// <summary>
		/// Get an array of the tags of objects that are classified as "internals" in this reduced model.
		/// </summary>
		/// <returns> array of tags </returns>
		String[] getInternals();

		/// <summary>
		/// Get an array of the tags of objects that are classified as "matrices" in this reduced model.
		/// </summary>
		/// <returns> array of tags </returns>
		String[] getMatrices();

		/// <summary>
		/// Get the tags of the objects which reside in the metadata section of the model.
		/// These usually represent special properties of the model such as its version, maximum error, timestamp, etc.
		/// </summary>
		/// <returns> array of tags </returns>
		String[] getMetadata();

		/// <summary>
		/// Returns the value of a metadata entry corresponding to the name argument.
		/// </summary>
		/// <param name="name"> Name of metadata entry to get the value of </param>
		/// <returns> value of metadata entry </returns>
		String getMetadata(String name);

		/// <summary>
		/// Get an array of the tags of objects that are classified as "outputs" in this reduced model.
		/// </summary>
		/// <returns> array of tags </returns>
		String[] getOutputs();

		/// <summary>
		/// Get an array of the tags of objects that are classified as "parameters" in this reduced model.
		/// </summary>
		/// <returns> array of tags </returns>
		String[] getParameters();

		/// <summary>
		/// Get the allowed range for an input of the reduced model.
		/// </summary>
		/// <param name="name"> Input to get the range of allowed values of </param>
		/// <returns> the allowed range  (first element is lower value, second is upper limit) </returns>
		String[] getRange(String name);

		/// <summary>
		/// Get an array of the tags of objects that are classified as "states" in this reduced model.
		/// </summary>
		/// <returns> array of tags </returns>
		String[] getStates();

		/// <summary>
		/// Get the values of the model state identified by the strings in the given array.
		/// </summary>
		/// <param name="names"> names of state variables to get the values of </param>
		/// <returns> values of state variables </returns>
		String[] getValues(String[] names);

		/// <summary>
		/// Get an array of the tags of objects that are classified as "vectors" in this reduced model.
		/// </summary>
		/// <returns> array of tags </returns>
		String[] getVectors();

		/// <summary>
		/// Renames a control
		/// </summary>
		/// <param name="currentName"> The current output name </param>
		/// <param name="newName"> The new name of the control </param>
		void renameControl(String currentName, String newName);

		/// <summary>
		/// Renames an output
		/// </summary>
		/// <param name="currentName"> The current output name </param>
		/// <param name="newName"> The new output name </param>
		void renameOutput(String currentName, String newName);

		/// <summary>
		/// Set control values before assembling and solving a reduced model.
		/// </summary>
		/// <param name="name"> The name of the control </param>
		/// <param name="value"> The value to set </param>
		void setControl(String name, String value);

		/// <summary>
		/// Set output values before assembling and solving a reduced model.
		/// </summary>
		/// <param name="name"> The name of the output </param>
		/// <param name="value"> The value to set </param>
		void setOutput(String name, String value);

		/// <summary>
		/// Set parameter values before assembling and solving a reduced model.
		/// </summary>
		/// <param name="name"> The name of the parameter </param>
		/// <param name="value"> The value to set </param>
		void setParameter(String name, String value);

		/// <summary>
		/// Sets a state value before assembling and solving a reduced model.
		/// </summary>
		/// <param name="name"> The name of the state </param>
		/// <param name="value"> The value to set </param>
		void setState(String name, String value);

	}
}
