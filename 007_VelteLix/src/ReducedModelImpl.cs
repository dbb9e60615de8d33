/*
 * Automatically generated class,  do not modify manually
 */


namespace VelteLix
{
	/// <summary>
	/// Proxy for a reduced model whose work is all done by VelteLix.Engine.APIEngine.RunMethod.
	/// Each member sends this instance, a method name string and an argument array, then casts the
	/// result to its declared return type. The array puts a type code from APIConstants, cast to
	/// int, in front of each value, so a call with n arguments builds an array of 2n elements.
	/// </summary>
	public class ReducedModelImpl: ModelEntityImpl, ReducedModel
	{
		/// <summary>
		/// Internal, so instances can only be made inside this assembly; the three identifiers go
		/// unchanged to the ModelEntityImpl constructor.
		/// </summary>
		internal ReducedModelImpl(int ModelID, int ObjectID, int[] ObjectLocation):
		 	base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public string[] getControls()
		{
			// The string literal, not the C# method name, is what the engine is sent, so renaming
			// this method does not change the call. An empty array means no arguments. A returned
			// object that is neither null nor a string array makes the cast throw
			// InvalidCastException.
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getControls", new object[]{});
		}

		public string[] getDescriptions(string[] names)
		{
			// names travels as one value tagged PLStringVector, so the array holds two elements:
			// the code and the whole string array.
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getDescriptions", new object[]{(int)VelteLix.Engine.APIConstants.PLStringVector, names});
		}

		public string[] getInternals()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getInternals", new object[]{});
		}

		public string[] getMatrices()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getMatrices", new object[]{});
		}

		public string[] getMetadata()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getMetadata", new object[]{});
		}

		public string getMetadata(string name)
		{
			// Sends the same name as the parameterless overload; only the argument array (PLString
			// code, name) and the cast to a single string differ.
			return (string)VelteLix.Engine.APIEngine.RunMethod(this, "getMetadata", new object[]{(int)VelteLix.Engine.APIConstants.PLString, name});
		}

		public string[] getOutputs()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getOutputs", new object[]{});
		}

		public string[] getParameters()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getParameters", new object[]{});
		}

		public string[] getRange(string name)
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getRange", new object[]{(int)VelteLix.Engine.APIConstants.PLString, name});
		}

		public string[] getStates()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getStates", new object[]{});
		}

		public string[] getValues(string[] names)
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getValues", new object[]{(int)VelteLix.Engine.APIConstants.PLStringVector, names});
		}

		public string[] getVectors()
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod(this, "getVectors", new object[]{});
		}

		public void renameControl(string currentName, string newName)
		{
			// For renameControl("a", "b") the array is {PLString code, "a", PLString code, "b"}:
			// four elements in parameter order. The engine's return value is discarded.
			VelteLix.Engine.APIEngine.RunMethod(this, "renameControl", new object[]{(int)VelteLix.Engine.APIConstants.PLString, currentName, (int)VelteLix.Engine.APIConstants.PLString, newName});
			return;
		}

		public void renameOutput(string currentName, string newName)
		{
			VelteLix.Engine.APIEngine.RunMethod(this, "renameOutput", new object[]{(int)VelteLix.Engine.APIConstants.PLString, currentName, (int)VelteLix.Engine.APIConstants.PLString, newName});
			return;
		}

		public void setControl(string name, string value)
		{
			VelteLix.Engine.APIEngine.RunMethod(this, "setControl", new object[]{(int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLString, value});
			return;
		}

		public void setOutput(string name, string value)
		{
			VelteLix.Engine.APIEngine.RunMethod(this, "setOutput", new object[]{(int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLString, value});
			return;
		}

		public void setParameter(string name, string value)
		{
			VelteLix.Engine.APIEngine.RunMethod(this, "setParameter", new object[]{(int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLString, value});
			return;
		}

		public void setState(string name, string value)
		{
			VelteLix.Engine.APIEngine.RunMethod(this, "setState", new object[]{(int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLString, value});
			return;
		}
	}
}
