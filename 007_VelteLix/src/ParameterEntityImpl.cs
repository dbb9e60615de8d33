using System;
using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Represents a meta class for named, primitive model entities with properties/parameters,
	/// like the Feature class.
	/// </summary>
	/// <remarks>
	/// <para><b>Sequence: </b>Model </para>
	/// <para>Example 1: </para>
	/// <para>Model.param().set(name, expr);  // Set the parameter id to expr</para>
	/// <para>String s = Model.param().get(previousName);  // Get the parameter with id previousName</para>
	/// <para>Example 2: </para>
	/// <para>Model.param().set(new String[]{"l", "10[mm]"}, new String[]{"w", "0.1[m]"}); // Create the parameter l=10 mm, w=0.1 m</para>
	/// <para>Ejemplo: </para>
	/// <para>Model.param().set(nombre,expresion);   // Ajusta el parámetro id a la expresión</para>
	/// <para>String s = Model.param().get(nombreAnterior);   // Obtiene el parámetro con id nombreAnterior</para>
	/// </remarks>
	public class ParameterEntityImpl : SelectionEntityImpl, ParameterEntity
	{

		/// <summary>
		/// The three identifiers are handed unchanged to the base class; this wrapper keeps no
		/// model state of its own, so every call below reaches the engine through these
		/// identifiers.
		/// </summary>
		internal ParameterEntityImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation)
		{
		}

		/// <summary>
		/// Returns an array with the allowed values of property name.
		/// </summary>
		public string[] getAllowedPropertyValues (string name)
		{
			// Every argument is sent as a pair of a type code and then the value, so the bridge
			// can pick the right remote overload by name and argument types.
			return (string[])VelteLix.Engine.APIEngine.RunMethod (this, "getAllowedPropertyValues", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns the value of the parameter name. true means on and false off.
		/// </summary>
		public bool getBoolean (string name)
		{
			// The unboxing cast throws if the bridge returns something other than a boxed bool,
			// including null.
			return (bool)VelteLix.Engine.APIEngine.RunMethod (this, "getBoolean", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns the value of double array parameter name.
		/// </summary>
		public string[][] getDblStringArray (string name)
		{
			// Each typed getter casts the bridge result to the expected array shape, so asking for
			// a parameter with the wrong getter fails here with an invalid cast rather than on the
			// engine side.
			return (string[][])VelteLix.Engine.APIEngine.RunMethod (this, "getDblStringArray", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns the value of the double array parameter name.
		/// </summary>
		public double[] getDoubleArray (string name)
		{
			return (double[])VelteLix.Engine.APIEngine.RunMethod (this, "getDoubleArray", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns the value of the double matrix parameter name.
		/// </summary>
		public double[][] getDoubleMatrix (string name)
		{
			return (double[][])VelteLix.Engine.APIEngine.RunMethod (this, "getDoubleMatrix", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns the expression associated with the parameter.
		/// </summary>
		public string getString (string name)
		{
			// Returns the stored expression text; a numeric parameter comes back as its string
			// form rather than as a number.
			return (string)VelteLix.Engine.APIEngine.RunMethod (this, "getString", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns the value of the string array parameter name.
		/// </summary>
		public string[] getStringArray (string name)
		{
			return (string[])VelteLix.Engine.APIEngine.RunMethod (this, "getStringArray", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns the value of the string matrix parameter name.
		/// </summary>
		public string[][] getStringMatrix (string name)
		{
			return (string[][])VelteLix.Engine.APIEngine.RunMethod (this, "getStringMatrix", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns the value type of the parameter. It can be either 'expression' or 'macro'.
		/// </summary>
		public string getValueType (string name)
		{
			return (string)VelteLix.Engine.APIEngine.RunMethod (this, "getValueType", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns true if the property is found.
		/// </summary>
		public bool hasProperty (string name)
		{
			return (bool)VelteLix.Engine.APIEngine.RunMethod (this, "hasProperty", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name });
		}

		/// <summary>
		/// Returns an array with the names of all properties. The properties can be edited and fetched by name.
		/// </summary>
		public string[] properties ()
		{
			// An empty argument array selects the parameterless remote overload.
			return (string[])VelteLix.Engine.APIEngine.RunMethod (this, "properties", new object[]{ });
		}

		/// <summary>
		/// Returns an entity of user-defined selection
		/// </summary>
		public LocalSelection selection (string extraSel)
		{
			return (LocalSelection)VelteLix.Engine.APIEngine.RunMethod (this, "selection", new object[] { (int)VelteLix.Engine.APIConstants.PLString, extraSel });
		}

		/// <summary>
		/// Creates a parameter with the name name and the value expression. The exact contents of expression depends on the type of feature.
		/// </summary>
		public ParameterEntity set (string name, string value)
		{
			// The type code sent with value selects which remote set overload runs; changing the
			// C# parameter type without also changing the code would store the value under a
			// different type.
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLString, value });
		}

		/// <summary>
		/// Creates a parameter name with the value array value. 
		/// </summary>
		public ParameterEntity set (string name, string[] value)
		{
			// A string array is tagged as a vector, and a jagged string array as a matrix; the tag
			// must match the shape of the value that follows it.
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLStringVector, value });
		}

		/// <summary>
		/// Creates a parameter name with the value matrix value.
		/// </summary>
		public ParameterEntity set (string name, string[][] value)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLStringMatrix, value });
		}

		/// <summary>
		/// Creates a parameter name with on/off value value.
		/// </summary>
		public ParameterEntity set (string name, bool value)
		{
			// The bool is boxed into the argument array and tagged as boolean, so the engine
			// stores it as an on/off value rather than a number.
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLBoolean, value });
		}

		/// <summary>
		/// Creates a parameter name with the double value value.
		/// </summary>
		public ParameterEntity set (string name, double value)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLDouble, value });
		}

		/// <summary>
		/// Creates a parameter name with the value array double value.
		/// </summary>
		public ParameterEntity set (string name, double[] value)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLDoubleVector, value });
		}

		/// <summary>
		/// Creates a parameter name with the value matrix double value.
		/// </summary>
		public ParameterEntity set (string name, double[][] value)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLDoubleMatrix, value });
		}

		/// <summary>
		/// Creates a parameter name with the integer value value.
		/// </summary>
		public ParameterEntity set (string name, int value)
		{
			// The int is tagged as an int and not widened to double, so the engine keeps the
			// integer overload.
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLInt, value });
		}

		/// <summary>
		/// Creates a parameter name with the value array int value.
		/// </summary>
		public ParameterEntity set (string name, int[] value)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLIntVector, value });
		}

		/// <summary>
		/// Creates a parameter name with the value matrix int value.
		/// </summary>
		public ParameterEntity set (string name, int[][] value)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLIntMatrix, value });
		}

		/// <summary>
		/// Sets the string value at the position indicated by the two subindices in a string matrix parameter, where vector is the first subindex and arg1 the second (in base one).
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, string arg2)
		{
			// Argument order is name, index, value; the index is passed with its own int tag and
			// is one-based, as the documentation above states.
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLString, arg2 });
		}

		/// <summary>
		/// Sets the array value at the position indicated by the two subindices in a string array matrix parameter, where vector is the first subindex and arg1 the second (in base one).
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, string[] arg2)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLStringVector, arg2 });
		}

		/// <summary>
		/// Sets the value at the position indicated by the two subindices in a double matrix parameter, where vector is the first subindex and arg1 the second (in base one).
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, double arg2)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLDouble, arg2 });
		}

		/// <summary>
		/// Sets the array value at the position indicated by the two subindices in a double array matrix parameter, where vector is the first subindex and arg1 the second (in base one).
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, double[] arg2)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLDoubleVector, arg2 });
		}

		/// <summary>
		/// Sets the value at the position indicated by the two subindices in a int matrix parameter, where vector is the first subindex and arg1 the second (in base one).
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, int arg2)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLInt, arg2 });
		}

		/// <summary>
		/// Sets the array value at the position indicated by the two subindices in a int array matrix parameter, where vector is the first subindex and arg1 the second (in base one).
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, int[] arg2)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLIntVector, arg2 });
		}

		/// <summary>
		/// Sets the string value at the position indicated by the two subindices in a string matrix parameter, where first is the first subindex and second the second (in base one). 
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, int arg2, string arg3)
		{
			// The two one-based subindices are sent in the order row, column, before the value,
			// unlike setIndex where the value comes first.
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLInt, arg2, (int)VelteLix.Engine.APIConstants.PLString, arg3 });
		}

		/// <summary>
		/// Sets the value at the position indicated by the two subindices in a double matrix parameter, where first is the first subindex and second the second (in base one). 
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, int arg2, double arg3)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLInt, arg2, (int)VelteLix.Engine.APIConstants.PLDouble, arg3 });
		}

		/// <summary>
		/// Sets the value at the position indicated by the two subindices in a int matrix parameter, where first is the first subindex and second the second (in base one). 
		/// </summary>
		public ParameterEntity set (string arg0, int arg1, int arg2, int arg3)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "set", new object[] { (int)VelteLix.Engine.APIConstants.PLString, arg0, (int)VelteLix.Engine.APIConstants.PLInt, arg1, (int)VelteLix.Engine.APIConstants.PLInt, arg2, (int)VelteLix.Engine.APIConstants.PLInt, arg3 });
		}

		/// <summary>
		/// Sets the value value at the position indicated by one subindex in the vector parameter name, where vector is the subindex (in base one). 
		/// </summary>
		public ParameterEntity setIndex (string name, string value, int vector)
		{
			// Here the value comes before the index, the reverse of the three-argument set
			// overloads; swapping them would send the index where the value is expected.
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLString, value, (int)VelteLix.Engine.APIConstants.PLInt, vector });
		}

		/// <summary>
		/// Sets the string array value at the position indicated by one subindex in the matrix parameter name, where vector is the subindex (in base one). 
		/// </summary>
		public ParameterEntity setIndex (string name, string[] value, int index)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLStringVector, value, (int)VelteLix.Engine.APIConstants.PLInt, index });
		}

		/// <summary>
		/// Sets the on/off value at the position indicated by one subindex in the matrix parameter name, where vector is the subindex (in base one).
		/// </summary>
		public ParameterEntity setIndex (string name, bool value, int index)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLBoolean, value, (int)VelteLix.Engine.APIConstants.PLInt, index });
		}

		/// <summary>
		/// Sets the value value at the position indicated by one subindex in the matrix parameter name, where vector is the subindex (in base one).
		/// </summary>
		public ParameterEntity setIndex (string name, double value, int index)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLDouble, value, (int)VelteLix.Engine.APIConstants.PLInt, index });
		}

		/// <summary>
		/// Sets the value value at the position indicated by one subindex in an array matrix parameter name, where vector is the subindex (in base one). 
		/// </summary>
		public ParameterEntity setIndex (string name, double[] value, int index)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLDoubleVector, value, (int)VelteLix.Engine.APIConstants.PLInt, index });
		}

		/// <summary>
		/// Sets the value value at the position indicated by one subindex in the matrix parameter name, where vector is the sub index (in base one). 
		/// </summary>
		public ParameterEntity setIndex (string name, int value, int index)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLInt, value, (int)VelteLix.Engine.APIConstants.PLInt, index });
		}

		/// <summary>
		/// Sets the value value at the position indicated by one subindex in the matrix parameter name, where vector is the sub index (in base one). 
		/// </summary>
		public ParameterEntity setIndex (string name, int[] value, int index)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLIntVector, value, (int)VelteLix.Engine.APIConstants.PLInt, index });
		}

		/// <summary>
		/// Sets the value value at the position indicated by two subindices in the matrix parameter name, where vector is the first sbindex and vector two the second (in base one). 
		/// </summary>
		public ParameterEntity setIndex (string name, string value, int firstIndex, int secondIndex)
		{
			// The value precedes both one-based subindices, first then second.
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLString, value, (int)VelteLix.Engine.APIConstants.PLInt, firstIndex, (int)VelteLix.Engine.APIConstants.PLInt, secondIndex });
		}

		/// <summary>
		/// Sets the value value at the position indicated by two subindices in the matrix parameter name, where vector is the first sbindex and vector one second (in base one). 
		/// </summary>
		public ParameterEntity setIndex (string name, double value, int firstIndex, int secondIndex)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLDouble, value, (int)VelteLix.Engine.APIConstants.PLInt, firstIndex, (int)VelteLix.Engine.APIConstants.PLInt, secondIndex });
		}

		/// <summary>
		/// Sets the value value at the position indicated by two subindices in the matrix parameter name, where vector is the first sbindex and vector two the second (in base one). 
		/// </summary>
		public ParameterEntity setIndex (string name, int value, int firstIndex, int secondIndex)
		{
			return (ParameterEntity)VelteLix.Engine.APIEngine.RunMethod (this, "setIndex", new object[] { (int)VelteLix.Engine.APIConstants.PLString, name, (int)VelteLix.Engine.APIConstants.PLInt, value, (int)VelteLix.Engine.APIConstants.PLInt, firstIndex, (int)VelteLix.Engine.APIConstants.PLInt, secondIndex });
		}

		/// <summary>
		/// Returns true if the parameter pname is found.
		/// </summary>
		public bool hasParam (string pname)
		{
			// Checks parameter names, which may differ from hasProperty, since that uses a
			// different remote method.
			return (bool)VelteLix.Engine.APIEngine.RunMethod (this, "hasParam", new object[] { (int)VelteLix.Engine.APIConstants.PLString, pname });
		}

		/// <summary>
		/// Returns an array with the names of all parameters.
		/// </summary>
		public string[] param ()
		{
			// Returns parameter names only; property names come from properties.
			return (string[])VelteLix.Engine.APIEngine.RunMethod (this, "param", new object[]{ });
		}
	}
}
