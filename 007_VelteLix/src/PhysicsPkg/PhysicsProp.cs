/*
 * Declares a named property store. Typed getters read a value by name. The set overloads write
 * strings, booleans, doubles and ints as a scalar, a vector or a matrix, and also into one element
 * at a single position or at a row and column pair. The setIndex overloads write at one or two
 * indices. hasProperty, properties, getValueType and getAllowedPropertyValues let a caller check a
 * name and the kind of value it holds before reading or writing it.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix.PhysicsPkg
{
	public interface PhysicsProp : ModelEntity, PrimitiveModelEntity, ParameterContainer
	{

		String[] getAllowedPropertyValues(String name);

		bool getBoolean(String name);

		String[][] getDblStringArray(String pname);

		double[] getDoubleArray(String name);

		double[][] getDoubleMatrix(String name);

		String getString(String name);

		String[] getStringArray(String pname);

		String[][] getStringMatrix(String pname);

		String getValueType(String name);

		 /// <summary>
		 /// Lets a caller test whether a name exists before calling one of the typed getters.
		 /// </summary>
		 bool hasProperty(String name);

		String[] properties();

		/// <summary>
		/// Every set and setIndex overload returns a PhysicsProp, which lets several writes be
		/// chained in one expression.
		/// </summary>
		PhysicsProp set(String pname, String value);

		PhysicsProp set(String pname, String[] value);

		PhysicsProp set(String pname, String[][] value);

		PhysicsProp set(String name, bool value);

		PhysicsProp set(String pname, double value);

		PhysicsProp set(String pname, double[] value);

		PhysicsProp set(String pname, double[][] value);

		PhysicsProp set(String pname, int value);

		PhysicsProp set(String pname, int[] value);

		PhysicsProp set(String pname, int[][] value);

		/// <summary>
		/// The pos overloads address one element of a vector, and the pos1 and pos2 overloads one
		/// element of a matrix.
		/// </summary>
		PhysicsProp set(String pname, int pos, String value);

		PhysicsProp set(String pname, int pos, String[] value);

		PhysicsProp set(String pname, int pos, double value);

		PhysicsProp set(String pname, int pos, double[] value);

		PhysicsProp set(String pname, int pos, int value);

		PhysicsProp set(String pname, int pos, int[] value);

		PhysicsProp set(String pname, int pos1, int pos2, String value);

		PhysicsProp set(String pname, int pos1, int pos2, double value);

		PhysicsProp set(String pname, int pos1, int pos2, int value);

		/// <summary>
		/// setIndex puts the value before its index, the reverse of the positional set overloads,
		/// and this first overload names its index parameter vector.
		/// </summary>
		PhysicsProp setIndex(String name, String value, int vector);

		PhysicsProp setIndex(String name, String[] value, int index);

		PhysicsProp setIndex(String name, bool value, int index);

		PhysicsProp setIndex(String name, double value, int index);

		PhysicsProp setIndex(String name, double[] value, int index);

		PhysicsProp setIndex(String name, int value, int index);

		PhysicsProp setIndex(String name, int[] value, int index);

		PhysicsProp setIndex(String name, String value, int firstIndex, int secondIndex);

		PhysicsProp setIndex(String name, double value, int firstIndex, int secondIndex);

		PhysicsProp setIndex(String name, int value, int firstIndex, int secondIndex);
	}
}
