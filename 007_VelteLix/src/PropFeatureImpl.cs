using System;
using VelteLix.Engine;

namespace VelteLix
{
    /// <summary>
    /// Typed property access for a feature, keyed by property name and sent through the same
    /// type-coded argument list.
    /// </summary>
    public class PropFeatureImpl : SelectionEntityImpl, PropFeature
    {
        internal PropFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation)
            : base(ModelID, ObjectID, ObjectLocation)
        { }

    /// <summary>
    /// Type codes used below: 0 string, 1 string[], 2 string[][], 3 bool, 4 bool[], 20 bool[][], 5
    /// int, 6 int[], 7 int[][], 12 double, 13 double[], 14 double[][].
    /// </summary>
    public string[] getAllowedPropertyValues(string name) {
      	return (string[]) APIEngine.RunMethod(this, "getAllowedPropertyValues", new Object[]{0, name});
    }

    public bool getBoolean(string name) {
      	return (bool) APIEngine.RunMethod(this, "getBoolean", new Object[]{0, name});
    }

    public bool[] getBooleanArray(string name) {
      	return (bool[]) APIEngine.RunMethod(this, "getBooleanArray", new Object[]{0, name});
    }

    /// <summary>
    /// Matrices are jagged arrays, so rows may differ in length and each row must be
    /// cast-compatible with the element type.
    /// </summary>
    public bool[][] getBooleanMatrix(string name) {
      	return (bool[][]) APIEngine.RunMethod(this, "getBooleanMatrix", new Object[]{0, name});
    }

    public double getDouble(string name) {
      	return (double) APIEngine.RunMethod(this, "getDouble", new Object[]{0, name});
    }

    public double[] getDoubleArray(string name) {
      	return (double[]) APIEngine.RunMethod(this, "getDoubleArray", new Object[]{0, name});
    }

    public double[][] getDoubleMatrix(string name) {
      	return (double[][]) APIEngine.RunMethod(this, "getDoubleMatrix", new Object[]{0, name});
    }

    /// <summary>
    /// Both the property name and the entry key are sent with code 0 as strings.
    /// </summary>
    public int getEntryKeyIndex(string name, string key) {
      	return (int) APIEngine.RunMethod(this, "getEntryKeyIndex", new Object[]{0, name, 0, key});
    }

    public string[] getEntryKeys(string name) {
      	return (string[]) APIEngine.RunMethod(this, "getEntryKeys", new Object[]{0, name});
    }

    public int getInt(string name) {
      	return (int) APIEngine.RunMethod(this, "getInt", new Object[]{0, name});
    }

    public int[] getIntArray(string name) {
      	return (int[]) APIEngine.RunMethod(this, "getIntArray", new Object[]{0, name});
    }

    public int[][] getIntMatrix(string name) {
      	return (int[][]) APIEngine.RunMethod(this, "getIntMatrix", new Object[]{0, name});
    }

    public string getString(string name) {
      	return (string) APIEngine.RunMethod(this, "getString", new Object[]{0, name});
    }

    public string getString(string name, string key) {
      	return (string) APIEngine.RunMethod(this, "getString", new Object[]{0, name, 0, key});
    }

    /// <summary>
    /// Index arguments always use code 5, the int code, whatever the property's own value type.
    /// </summary>
    public string getString(string name, int index) {
      	return (string) APIEngine.RunMethod(this, "getString", new Object[]{0, name, 5, index});
    }

    public string getString(string name, int firstIndex, int secondIndex) {
      	return (string) APIEngine.RunMethod(this, "getString", new Object[]{0, name, 5, firstIndex, 5, secondIndex});
    }

    public string[] getStringArray(string name) {
      	return (string[]) APIEngine.RunMethod(this, "getStringArray", new Object[]{0, name});
    }

    public string[][] getStringMatrix(string name) {
      	return (string[][]) APIEngine.RunMethod(this, "getStringMatrix", new Object[]{0, name});
    }

    public string getType() {
      	return (string) APIEngine.RunMethod(this, "getType", new Object[]{});
    }

    public string getValueType(string name) {
      	return (string) APIEngine.RunMethod(this, "getValueType", new Object[]{0, name});
    }

    public bool hasProperty(string name) {
      	return (bool) APIEngine.RunMethod(this, "hasProperty", new Object[]{0, name});
    }

    public bool hasSelection() {
      	return (bool) APIEngine.RunMethod(this, "hasSelection", new Object[]{});
    }

    /// <summary>
    /// The three ints are each tagged with 5 and sent in the order firstIndex, lastIndex,
    /// newPosition; swapping them changes the moved range.
    /// </summary>
    public VelteLix.PropFeature move(string name, int firstIndex, int lastIndex, int newPosition) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "move", new Object[]{0, name, 5, firstIndex, 5, lastIndex, 5, newPosition});
    }

    public string[] properties() {
      	return (string[]) APIEngine.RunMethod(this, "properties", new Object[]{});
    }

    public VelteLix.PropFeature remove(string name, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "remove", new Object[]{0, name, 5, index});
    }

    /// <summary>
    /// This overload takes a property name and returns AbstractSelection, while the inherited
    /// parameterless selection returns LocalSelection.
    /// </summary>
    public VelteLix.AbstractSelection selection(string name) {
      	return (VelteLix.AbstractSelection) APIEngine.RunMethod(this, "selection", new Object[]{0, name});
    }

    /// <summary>
    /// Each set overload picks its type code from the C# parameter type, so overload resolution
    /// decides how the engine reads the value; passing an int literal sends code 5, not 12.
    /// </summary>
    public VelteLix.PropFeature set(string name, string value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 0, value});
    }

    public VelteLix.PropFeature set(string name, string[] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 1, value});
    }

    public VelteLix.PropFeature set(string name, string[][] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 2, value});
    }

    public VelteLix.PropFeature set(string name, bool value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 3, value});
    }

    public VelteLix.PropFeature set(string name, bool[] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 4, value});
    }

    /// <summary>
    /// bool[][] uses code 20, not the next number after 4; keep it in step with the engine's table.
    /// </summary>
    public VelteLix.PropFeature set(string name, bool[][] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 20, value});
    }

    public VelteLix.PropFeature set(string name, double value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 12, value});
    }

    public VelteLix.PropFeature set(string name, double[] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 13, value});
    }

    public VelteLix.PropFeature set(string name, double[][] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 14, value});
    }

    public VelteLix.PropFeature set(string name, int value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 5, value});
    }

    public VelteLix.PropFeature set(string name, int[] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 6, value});
    }

    public VelteLix.PropFeature set(string name, int[][] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{0, name, 7, value});
    }

    /// <summary>
    /// setEntry writes one keyed entry; the value's code follows the same table as set.
    /// </summary>
    public VelteLix.PropFeature setEntry(string name, string key, string value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setEntry", new Object[]{0, name, 0, key, 0, value});
    }

    public VelteLix.PropFeature setEntry(string name, string key, bool value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setEntry", new Object[]{0, name, 0, key, 3, value});
    }

    public VelteLix.PropFeature setEntry(string name, string key, double value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setEntry", new Object[]{0, name, 0, key, 12, value});
    }

    public VelteLix.PropFeature setEntry(string name, string key, int value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setEntry", new Object[]{0, name, 0, key, 5, value});
    }

    /// <summary>
    /// The value comes before the index on the wire, and the index is always code 5.
    /// </summary>
    public VelteLix.PropFeature setIndex(string name, string value, int vector) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 0, value, 5, vector});
    }

    public VelteLix.PropFeature setIndex(string name, string[] value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 1, value, 5, index});
    }

    public VelteLix.PropFeature setIndex(string name, bool value, int vector) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 3, value, 5, vector});
    }

    public VelteLix.PropFeature setIndex(string name, bool[] value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 4, value, 5, index});
    }

    public VelteLix.PropFeature setIndex(string name, double value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 12, value, 5, index});
    }

    public VelteLix.PropFeature setIndex(string name, double[] value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 13, value, 5, index});
    }

    public VelteLix.PropFeature setIndex(string name, int value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 5, value, 5, index});
    }

    public VelteLix.PropFeature setIndex(string name, int[] value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 6, value, 5, index});
    }

    /// <summary>
    /// Two-index overloads address one cell of a matrix property, sending firstIndex then
    /// secondIndex.
    /// </summary>
    public VelteLix.PropFeature setIndex(string name, string value, int firstIndex, int secondIndex) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 0, value, 5, firstIndex, 5, secondIndex});
    }

    public VelteLix.PropFeature setIndex(string name, bool value, int firstIndex, int secondIndex) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 3, value, 5, firstIndex, 5, secondIndex});
    }

    public VelteLix.PropFeature setIndex(string name, double value, int firstIndex, int secondIndex) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 12, value, 5, firstIndex, 5, secondIndex});
    }

    public VelteLix.PropFeature setIndex(string name, int value, int firstIndex, int secondIndex) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{0, name, 5, value, 5, firstIndex, 5, secondIndex});
    }
    }
}
