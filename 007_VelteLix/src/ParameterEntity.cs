/*
 * Declares typed access to the named properties of an entity that also carries a selection and
 * parameters. Each getter reads one value shape. The set overloads write a whole value, one
 * element at an index, or one element at two indices. setIndex does the same with the value placed
 * before the index. Every setter returns ParameterEntity, so calls can be chained.
 */
using System;

namespace VelteLix
{
	public interface ParameterEntity: SelectionEntity, ParameterContainer
	{
		String[] getAllowedPropertyValues(String name);
		Boolean getBoolean(String name);
		String[][] getDblStringArray(String name);
		double[] getDoubleArray(String name);
		double[][] getDoubleMatrix(String name);
		String getString(String name);
		String[] getStringArray(String name);
		String[][] getStringMatrix(String name);
		String getValueType(String name);
		Boolean hasProperty(String name);
		String[] properties();
		LocalSelection selection(String extraSel);

		/// <summary>
		/// Whole-value set overloads: String, double and int as a scalar, vector or matrix, plus a
		/// Boolean scalar.
		/// </summary>
		ParameterEntity set(String name, String value);
		ParameterEntity set(String name, String[] value);
		ParameterEntity set(String name, String[][] value);
		ParameterEntity set(String name, Boolean value);
		ParameterEntity set(String name, double value);
		ParameterEntity set(String name, double[] value);
		ParameterEntity set(String name, double[][] value);
		ParameterEntity set(String name, int value);
		ParameterEntity set(String name, int[] value);
		ParameterEntity set(String name, int[][] value);
		/// <summary>
		/// Single-index set overloads write one String, double or int, or one array of them, at the
		/// given index.
		/// </summary>
		ParameterEntity set(String name, int index, String value);
		ParameterEntity set(String name, int index, String[] value);
		ParameterEntity set(String name, int index, double value);
		ParameterEntity set(String name, int index, double[] value);
		ParameterEntity set(String name, int index, int value);
		ParameterEntity set(String name, int index, int[] value);
		ParameterEntity set(String name, int firstIndex, int secondIndex, String value);
		ParameterEntity set(String name, int firstIndex, int secondIndex, double value);
		ParameterEntity set(String name, int firstIndex, int secondIndex, int value);
		/// <summary>
		/// setIndex puts the value before its index. The first overload calls that index vector,
		/// and the rest call it index.
		/// </summary>
		ParameterEntity setIndex(String name, String value, int vector);
		ParameterEntity setIndex(String name, String[] value, int index);
		ParameterEntity setIndex(String name, Boolean value, int index);
		ParameterEntity setIndex(String name, double value, int index);
		ParameterEntity setIndex(String name, double[] value, int index);
		ParameterEntity setIndex(String name, int value, int index);
		ParameterEntity setIndex(String name, int[] value, int index);
		/// <summary>
		/// Two-index setIndex forms take firstIndex then secondIndex, matching the order of the
		/// two-index set overloads.
		/// </summary>
		ParameterEntity setIndex(String name, String value, int firstIndex, int secondIndex);
		ParameterEntity setIndex(String name, double value, int firstIndex, int secondIndex);
		ParameterEntity setIndex(String name, int value, int firstIndex, int secondIndex);
	}
}
