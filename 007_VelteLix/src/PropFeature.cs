using System;

namespace VelteLix
{
	public interface PropFeature: SelectionEntity
	{
		/// <summary>
		/// Returns all allowed options for a specified property name.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <returns> An array of all allowed options. </returns>
		String[] getAllowedPropertyValues(String name);

		/// <summary>
		/// Returns the Boolean entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> Boolean the Boolean  value </returns>
		Boolean getBoolean(String name);

		/// <summary>
		/// Returns the Boolean array entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> A Boolean array </returns>
		Boolean[] getBooleanArray(String name);

		/// <summary>
		/// Returns the Boolean matrix entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> A two-dimensional Boolean array. </returns>
		Boolean[][] getBooleanMatrix(String name);

		/// <summary>
		/// Returns the double entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> double the double  value </returns>
		double getDouble(String name);

		/// <summary>
		/// Returns the double array entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> A double array </returns>
		double[] getDoubleArray(String name);

		/// <summary>
		/// Returns the double matrix entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> A twodimensional double array.. </returns>
		double[][] getDoubleMatrix(String name);

		/// <summary>
		/// Returns the index of a given key in a named property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="key"> The key. </param>
		/// <returns> The index </returns>
		int getEntryKeyIndex(String name, String key);

		/// <summary>
		/// Returns all entry keys in a named property in an array
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <returns> An array of all entry keys. </returns>
		String[] getEntryKeys(String name);

		/// <summary>
		/// Returns the int entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> int the int  value </returns>
		int getInt(String name);

		/// <summary>
		/// Returns the int array entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> A int array </returns>
		int[] getIntArray(String name);

		/// <summary>
		/// Returns the int matrix entry given by the String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> A two-dimensional int. </returns>
		int[][] getIntMatrix(String name);

		/// <summary>
		/// Returns the String entry given by the specified String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> the string value </returns>
		String getString(String name);

		/// <summary>
		/// Returns the String entry given by the specified String name and String key.
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <param name="key"> The key </param>
		/// <returns> The wanted string. </returns>
		String getString(String name, String key);

		/// <summary>
		/// Returns the String array entry given by the name.
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <param name="index"> Index of the String array. </param>
		/// <returns> the string value </returns>
		String getString(String name, int index);

		/// <summary>
		/// Returns the String array entry given by the specified String name and indicies.
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <param name="firstIndex"> The first index of the string arry (the row index). </param>
		/// <param name="secondIndex"> Index of the second array (the column index). </param>
		/// <returns> the string value </returns>
		String getString(String name, int firstIndex, int secondIndex);

		/// <summary>
		/// Returns the String array entry given by the specified String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> A string array </returns>
		String[] getStringArray(String name);

		/// <summary>
		/// Returns the two-dimensional String array entry given by the specified String name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> A two-dimensional string array </returns>
		String[][] getStringMatrix(String name);

		/// <summary>
		/// Gets the type of this feature.
		/// </summary>
		/// <returns> The type of this feature (used in Operationtype or FeatureType). </returns>
		String getType();

		/// <summary>
		/// Returns the type of the specified property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <returns> The Valuetype. </returns>
		String getValueType(String name);

		/// <summary>
		/// Checks if this feature has a property of a given name. 
		/// </summary>
		/// <param name="name"> the property name </param>
		/// <returns> true if the property exists, else false </returns>
		Boolean hasProperty(String name);

		/// <summary>
		/// Checks if this feature has a selection. Only a feature with a geometric selection returns true, 
		/// otherwise this method returns false. Maybe overridden in derived classes.<br>
		/// </summary>
		/// <returns> True if this feature has a selection, otherwise false. </returns>
		Boolean hasSelection();

		/// <summary>
		/// Moves a vector of elements from the property "name" from the position firstIndex to lastIndex
		/// to the position newPosition.
		/// </summary>
		/// <param name="name"> The name of the property. </param>
		/// <param name="firstIndex"> The first element. </param>
		/// <param name="lastIndex"> The last element. </param>
		/// <param name="newPosition"> The new position. </param>
		/// <returns> The feature object </returns>
		PropFeature move(String name, int firstIndex, int lastIndex, int newPosition);

		/// <summary>
		/// Returns the names of all properties in a feature. 
		/// </summary>
		/// <returns> An array of all defined properties. </returns>
		String[] properties();

		/// <summary>
		/// Removes position index in the vector property name.
		/// </summary>
		/// <param name="name"> The name of the property. </param>
		/// <param name="index"> The index of the vector to be removed. </param>
		/// <returns> The feature object. </returns>
		PropFeature remove(String name, int index);

		/// <summary>
		/// Sets a new selection, i.e. changes the selection feature of the geometric feature.
		/// </summary>
		/// <param name="name"> Name of the selection property. </param>
		/// <returns> The selection feature. </returns>
		AbstractSelection selection(String name);

		/// <summary>
		/// Sets a string property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> The value. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, String value);

		/// <summary>
		/// Sets a string vector property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, String[] value);

		/// <summary>
		/// Sets a string matrix property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, String[][] value);

		/// <summary>
		/// Sets a Boolean property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, Boolean value);

		/// <summary>
		/// Sets a boolean vector property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, Boolean[] value);

		/// <summary>
		/// Sets a boolean matrix property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, Boolean[][] value);

		/// <summary>
		/// Sets a double property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, double value);

		/// <summary>
		/// Sets a double vector property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, double[] value);

		/// <summary>
		/// Sets a double matrix property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, double[][] value);

		/// <summary>
		/// Sets an int property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, int value);

		/// <summary>
		/// Sets an int array property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, int[] value);

		/// <summary>
		/// Sets an int matrix property.
		/// </summary>
		/// <param name="name"> Name of the property </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature set(String name, int[][] value);

		/// <summary>
		/// Sets the value for a specified entry.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="key"> The key. </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature setEntry(String name, String key, String value);

		/// <summary>
		/// Sets the value for a specified entry.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="key"> The key. </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature setEntry(String name, String key, Boolean value);

		/// <summary>
		/// Sets the value for a specified entry.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="key"> The key. </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature setEntry(String name, String key, double value);

		/// <summary>
		/// Sets the value for a specified entry.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="key"> The key. </param>
		/// <param name="value"> New value of the property. </param>
		/// <returns> The feature object. </returns>
		PropFeature setEntry(String name, String key, int value);

		/// <summary>
		/// Sets a String vector property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="vector"> The vector index. </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, String value, int vector);

		/// <summary>
		/// Sets a String array property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="index"> The index of the population. </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, String[] value, int index);

		/// <summary>
		/// Sets an interface to a Boolean vector property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="vector"> The vector index. </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, Boolean value, int vector);

		/// <summary>
		/// Sets a boolean array property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="index"> The index of the population. </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, Boolean[] value, int index);

		/// <summary>
		/// Sets a double vector property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="index"> The index of the population. </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, double value, int index);

		/// <summary>
		/// Sets a double array property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="index"> The index of the population. </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, double[] value, int index);

		/// <summary>
		/// Sets an int vector property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="index"> The index of the population. </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, int value, int index);

		/// <summary>
		/// Sets an int array property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="index"> The index of the population. </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, int[] value, int index);

		/// <summary>
		/// Sets a String property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="firstIndex"> The first index of the matrix (the row index). </param>
		/// <param name="secondIndex"> Index of the second array (the column index). </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, String value, int firstIndex, int secondIndex);

		/// <summary>
		/// Sets a Boolean property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="firstIndex"> The first index of the matrix (the row index). </param>
		/// <param name="secondIndex"> Index of the second array (the column index). </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, Boolean value, int firstIndex, int secondIndex);

		/// <summary>
		/// Sets a double property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="firstIndex"> The first index of the matrix (the row index). </param>
		/// <param name="secondIndex"> Index of the second array (the column index). </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, double value, int firstIndex, int secondIndex);

		/// <summary>
		/// Sets an int property.
		/// </summary>
		/// <param name="name"> Name of the property. </param>
		/// <param name="value"> New value of the property. </param>
		/// <param name="firstIndex"> The first index of the matrix (the row index). </param>
		/// <param name="secondIndex"> Index of the second array (the column index). </param>
		/// <returns> The feature object. </returns>
		PropFeature setIndex(String name, int value, int firstIndex, int secondIndex);
	}
}
