/*
 * Exposes a remote feature's named properties. Typed getters read a property as a scalar, a
 * one-dimensional array or a jagged matrix, and set, setIndex and setEntry write one. Every method
 * forwards its own name and a list of type-code/value pairs to APIEngine.RunMethod, and the code
 * chosen by each overload tells the engine how to read the value that follows. Writers return a
 * PropFeature from the engine, so calls can be chained, while getters cast the returned object to
 * the requested C# type. Selection access comes from SelectionEntityImpl, and a named overload is
 * added here.
 */
using System;
using VelteLix.Engine;

namespace VelteLix
{
    public class PropFeatureImpl : SelectionEntityImpl, PropFeature
    {
        internal PropFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation)
            : base(ModelID, ObjectID, ObjectLocation)
        { }

    public string[] getAllowedPropertyValues(string name) {
      	// Returns the allowed values for the named property as a string array; the set methods
      	// here do not consult it before sending a value.
      	return (string[]) APIEngine.RunMethod(this, "getAllowedPropertyValues", new Object[]{(int)APIConstants.PLString, name});
    }

    public bool getBoolean(string name) {
      	// Unboxing to bool throws NullReferenceException on a null reply and InvalidCastException
      	// on any other boxed type.
      	return (bool) APIEngine.RunMethod(this, "getBoolean", new Object[]{(int)APIConstants.PLString, name});
    }

    public bool[] getBooleanArray(string name) {
      	return (bool[]) APIEngine.RunMethod(this, "getBooleanArray", new Object[]{(int)APIConstants.PLString, name});
    }

    public bool[][] getBooleanMatrix(string name) {
      	// Matrices come back as jagged arrays, and the cast needs that exact array type; a
      	// rectangular bool[,] would not cast to bool[][].
      	return (bool[][]) APIEngine.RunMethod(this, "getBooleanMatrix", new Object[]{(int)APIConstants.PLString, name});
    }

    public double getDouble(string name) {
      	return (double) APIEngine.RunMethod(this, "getDouble", new Object[]{(int)APIConstants.PLString, name});
    }

    public double[] getDoubleArray(string name) {
      	return (double[]) APIEngine.RunMethod(this, "getDoubleArray", new Object[]{(int)APIConstants.PLString, name});
    }

    public double[][] getDoubleMatrix(string name) {
      	return (double[][]) APIEngine.RunMethod(this, "getDoubleMatrix", new Object[]{(int)APIConstants.PLString, name});
    }

    public int getEntryKeyIndex(string name, string key) {
      	return (int) APIEngine.RunMethod(this, "getEntryKeyIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, key});
    }

    public string[] getEntryKeys(string name) {
      	// getEntryKeys and getEntryKeyIndex use the same name-and-key argument form as setEntry
      	// and getString(name, key).
      	return (string[]) APIEngine.RunMethod(this, "getEntryKeys", new Object[]{(int)APIConstants.PLString, name});
    }

    public int getInt(string name) {
      	return (int) APIEngine.RunMethod(this, "getInt", new Object[]{(int)APIConstants.PLString, name});
    }

    public int[] getIntArray(string name) {
      	return (int[]) APIEngine.RunMethod(this, "getIntArray", new Object[]{(int)APIConstants.PLString, name});
    }

    public int[][] getIntMatrix(string name) {
      	return (int[][]) APIEngine.RunMethod(this, "getIntMatrix", new Object[]{(int)APIConstants.PLString, name});
    }

    public string getString(string name) {
      	// The four getString overloads are chosen by argument types: getString("p") sends one
      	// pair, getString("p", "k") two PLString pairs, getString("p", 2) adds a PLInt index, and
      	// getString("p", 1, 2) adds two PLInt indexes.
      	return (string) APIEngine.RunMethod(this, "getString", new Object[]{(int)APIConstants.PLString, name});
    }

    public string getString(string name, string key) {
      	return (string) APIEngine.RunMethod(this, "getString", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, key});
    }

    public string getString(string name, int index) {
      	return (string) APIEngine.RunMethod(this, "getString", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLInt, index});
    }

    public string getString(string name, int firstIndex, int secondIndex) {
      	return (string) APIEngine.RunMethod(this, "getString", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex});
    }

    public string[] getStringArray(string name) {
      	return (string[]) APIEngine.RunMethod(this, "getStringArray", new Object[]{(int)APIConstants.PLString, name});
    }

    public string[][] getStringMatrix(string name) {
      	return (string[][]) APIEngine.RunMethod(this, "getStringMatrix", new Object[]{(int)APIConstants.PLString, name});
    }

    public string getType() {
      	// getType takes no property name, unlike getValueType, which asks about one named
      	// property.
      	return (string) APIEngine.RunMethod(this, "getType", new Object[]{});
    }

    public string getValueType(string name) {
      	return (string) APIEngine.RunMethod(this, "getValueType", new Object[]{(int)APIConstants.PLString, name});
    }

    public bool hasProperty(string name) {
      	// hasProperty and hasSelection return bools under the same unbox rule as getBoolean.
      	return (bool) APIEngine.RunMethod(this, "hasProperty", new Object[]{(int)APIConstants.PLString, name});
    }

    public bool hasSelection() {
      	return (bool) APIEngine.RunMethod(this, "hasSelection", new Object[]{});
    }

    public VelteLix.PropFeature move(string name, int firstIndex, int lastIndex, int newPosition) {
      	// Sends name, then firstIndex, lastIndex and newPosition as PLInt pairs; all three
      	// integers carry the same code, so only their order in this array separates them.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "move", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, lastIndex, (int)APIConstants.PLInt, newPosition});
    }

    public string[] properties() {
      	return (string[]) APIEngine.RunMethod(this, "properties", new Object[]{});
    }

    public VelteLix.PropFeature remove(string name, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "remove", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLInt, index});
    }

    public VelteLix.AbstractSelection selection(string name) {
      	// This named overload returns an AbstractSelection for one property, while selection()
      	// from SelectionEntityImpl takes no name and returns a LocalSelection.
      	return (VelteLix.AbstractSelection) APIEngine.RunMethod(this, "selection", new Object[]{(int)APIConstants.PLString, name});
    }

    public VelteLix.PropFeature set(string name, string value) {
      	// Overload resolution picks the type code: set("p", 5) sends PLInt and set("p", 5.0) sends
      	// PLDouble, while a float such as 5f converts only to double and so goes out as PLDouble.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, value});
    }

    public VelteLix.PropFeature set(string name, string[] value) {
      	// A bare null value does not compile, because it converts equally well to string,
      	// string[], string[][] and the other array overloads; a typed null such as (string[])null
      	// picks one.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLStringVector, value});
    }

    public VelteLix.PropFeature set(string name, string[][] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLStringMatrix, value});
    }

    public VelteLix.PropFeature set(string name, bool value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLBoolean, value});
    }

    public VelteLix.PropFeature set(string name, bool[] value) {
      	// The bool array and matrix overloads, here and in setIndex, take their code from
      	// Rennetor.CommunicationUtil.DataTypeSerializer constants passed without an int cast,
      	// while the other overloads use (int)APIConstants values.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_BOOLEAN_ARRAY, value});
    }

    public VelteLix.PropFeature set(string name, bool[][] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_BOOLEAN_MATRIX, value});
    }

    public VelteLix.PropFeature set(string name, double value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLDouble, value});
    }

    public VelteLix.PropFeature set(string name, double[] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLDoubleVector, value});
    }

    public VelteLix.PropFeature set(string name, double[][] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLDoubleMatrix, value});
    }

    public VelteLix.PropFeature set(string name, int value) {
      	// Each set variant sends exactly two pairs, the name as PLString and the value under the
      	// code matching its C# type, such as PLIntVector for int[] or PLIntMatrix for int[][].
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLInt, value});
    }

    public VelteLix.PropFeature set(string name, int[] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLIntVector, value});
    }

    public VelteLix.PropFeature set(string name, int[][] value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "set", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLIntMatrix, value});
    }

    public VelteLix.PropFeature setEntry(string name, string key, string value) {
      	// setEntry writes one keyed value: name and key go as two PLString pairs, then the value
      	// with its own scalar code; overloads exist only for string, bool, double and int values.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setEntry", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, key, (int)APIConstants.PLString, value});
    }

    public VelteLix.PropFeature setEntry(string name, string key, bool value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setEntry", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, key, (int)APIConstants.PLBoolean, value});
    }

    public VelteLix.PropFeature setEntry(string name, string key, double value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setEntry", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, key, (int)APIConstants.PLDouble, value});
    }

    public VelteLix.PropFeature setEntry(string name, string key, int value) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setEntry", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, key, (int)APIConstants.PLInt, value});
    }

    public VelteLix.PropFeature setIndex(string name, string value, int vector) {
      	// The third argument, named vector here, is sent as a PLInt in the same slot that the
      	// other three-argument overloads call index.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, value, (int)APIConstants.PLInt, vector});
    }

    public VelteLix.PropFeature setIndex(string name, string[] value, int index) {
      	// A vector value with one index sends three pairs: the name, the array under its vector
      	// code, then the index as PLInt.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLStringVector, value, (int)APIConstants.PLInt, index});
    }

    public VelteLix.PropFeature setIndex(string name, bool value, int vector) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLBoolean, value, (int)APIConstants.PLInt, vector});
    }

    public VelteLix.PropFeature setIndex(string name, bool[] value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_BOOLEAN_ARRAY, value, (int)APIConstants.PLInt, index});
    }

    public VelteLix.PropFeature setIndex(string name, double value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLDouble, value, (int)APIConstants.PLInt, index});
    }

    public VelteLix.PropFeature setIndex(string name, double[] value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLDoubleVector, value, (int)APIConstants.PLInt, index});
    }

    public VelteLix.PropFeature setIndex(string name, int value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLInt, value, (int)APIConstants.PLInt, index});
    }

    public VelteLix.PropFeature setIndex(string name, int[] value, int index) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLIntVector, value, (int)APIConstants.PLInt, index});
    }

    public VelteLix.PropFeature setIndex(string name, string value, int firstIndex, int secondIndex) {
      	// The four-argument forms add a second PLInt, so setIndex("p", "v", 1, 2) sends name,
      	// value, 1 and 2 as four pairs; they exist for string, bool, double and int scalars.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLString, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex});
    }

    public VelteLix.PropFeature setIndex(string name, bool value, int firstIndex, int secondIndex) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLBoolean, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex});
    }

    public VelteLix.PropFeature setIndex(string name, double value, int firstIndex, int secondIndex) {
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLDouble, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex});
    }

    public VelteLix.PropFeature setIndex(string name, int value, int firstIndex, int secondIndex) {
      	// Example: setIndex("p", 7, 0, 1) sends PLString "p", then PLInt 7, PLInt 0 and PLInt 1,
      	// so the value and both indexes differ only by position.
      	return (VelteLix.PropFeature) APIEngine.RunMethod(this, "setIndex", new Object[]{(int)APIConstants.PLString, name, (int)APIConstants.PLInt, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex});
    }
    }
}
