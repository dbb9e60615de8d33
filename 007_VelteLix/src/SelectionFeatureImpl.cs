/*
 * Exposes property access on an engine-side selection feature by turning every call into a request
 * to APIEngine.RunMethod. Each request carries this object, the engine method name, and each
 * argument preceded by an integer type tag saying how it is sent. The reply comes back as an
 * object and is cast to the declared return type. A reply of another type raises
 * InvalidCastException, and a null reply throws when unboxed to bool, int or double. No state is
 * kept here beyond the identifiers passed to the base constructor.
 */
using VelteLix.Engine;
using System;

namespace VelteLix
{
    public class SelectionFeatureImpl : SelectionImpl, SelectionFeature, Selection, AbstractSelection, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        internal SelectionFeatureImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
        /// <summary>
        /// Sends the tag as a PLString-tagged argument and casts the reply to SelectionFeature;
        /// which object comes back is decided by the engine.
        /// </summary>
        public SelectionFeature model (string modelTag) => (SelectionFeature)APIEngine.RunMethod (this, "model", (int)APIConstants.PLString, modelTag);
        public String[] getAllowedPropertyValues (string name) => (String[])APIEngine.RunMethod (this, "getAllowedPropertyValues", (int)APIConstants.PLString, name);
        /// <summary>
        /// Unboxing cast: if the engine returns null or a non-bool for this property, the call
        /// throws rather than returning false.
        /// </summary>
        public Boolean getBoolean (string name) => (Boolean)APIEngine.RunMethod (this, "getBoolean", (int)APIConstants.PLString, name);
        public Boolean[] getBooleanArray (string name) => (Boolean[])APIEngine.RunMethod (this, "getBooleanArray", (int)APIConstants.PLString, name);
        /// <summary>
        /// Matrix getters expect jagged arrays back; a rectangular array from the engine would fail
        /// the cast.
        /// </summary>
        public Boolean[][] getBooleanMatrix (string name) => (Boolean[][])APIEngine.RunMethod (this, "getBooleanMatrix", (int)APIConstants.PLString, name);
        public double getDouble (string name) => (double)APIEngine.RunMethod (this, "getDouble", (int)APIConstants.PLString, name);
        public double[] getDoubleArray (string name) => (double[])APIEngine.RunMethod (this, "getDoubleArray", (int)APIConstants.PLString, name);
        public double[][] getDoubleMatrix (string name) => (double[][])APIEngine.RunMethod (this, "getDoubleMatrix", (int)APIConstants.PLString, name);
        /// <summary>
        /// Each string argument gets its own PLString tag, so the argument list alternates tag,
        /// value, tag, value.
        /// </summary>
        public int getEntryKeyIndex (string name, string key) => (int)APIEngine.RunMethod (this, "getEntryKeyIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLString, key);
        public String[] getEntryKeys (string name) => (String[])APIEngine.RunMethod (this, "getEntryKeys", (int)APIConstants.PLString, name);
        public int getInt (string name) => (int)APIEngine.RunMethod (this, "getInt", (int)APIConstants.PLString, name);
        public int[] getIntArray (string name) => (int[])APIEngine.RunMethod (this, "getIntArray", (int)APIConstants.PLString, name);
        public int[][] getIntMatrix (string name) => (int[][])APIEngine.RunMethod (this, "getIntMatrix", (int)APIConstants.PLString, name);
        public String getString (string name) => (String)APIEngine.RunMethod (this, "getString", (int)APIConstants.PLString, name);
        /// <summary>
        /// The three extra getString overloads differ only in what follows the name: a string key
        /// tagged PLString, or one or two ints tagged PLInt, so getString("p", 2) sends the name,
        /// then PLInt, then 2.
        /// </summary>
        public String getString (string name, string key) => (String)APIEngine.RunMethod (this, "getString", (int)APIConstants.PLString, name, (int)APIConstants.PLString, key);
        public String getString (string name, int index) => (String)APIEngine.RunMethod (this, "getString", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, index);
        public String getString (string name, int firstIndex, int secondIndex) => (String)APIEngine.RunMethod (this, "getString", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex);
        public String[] getStringArray (string name) => (String[])APIEngine.RunMethod (this, "getStringArray", (int)APIConstants.PLString, name);
        public String[][] getStringMatrix (string name) => (String[][])APIEngine.RunMethod (this, "getStringMatrix", (int)APIConstants.PLString, name);
        public String getType () => (String)APIEngine.RunMethod (this, "getType");
        public String getValueType (string name) => (String)APIEngine.RunMethod (this, "getValueType", (int)APIConstants.PLString, name);
        public Boolean hasProperty (string name) => (Boolean)APIEngine.RunMethod (this, "hasProperty", (int)APIConstants.PLString, name);
        public Boolean hasSelection () => (Boolean)APIEngine.RunMethod (this, "hasSelection");
        /// <summary>
        /// Sends the name and three ints, each tagged PLInt, in the order firstIndex, lastIndex,
        /// newPosition; the engine performs the move.
        /// </summary>
        public PropFeature move (string name, int firstIndex, int lastIndex, int newPosition) => (PropFeature)APIEngine.RunMethod (this, "move", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, lastIndex, (int)APIConstants.PLInt, newPosition);
        public String[] properties () => (String[])APIEngine.RunMethod (this, "properties");
        public PropFeature remove (string name, int index) => (PropFeature)APIEngine.RunMethod (this, "remove", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, index);
        /// <summary>
        /// Takes a property name; the parameterless selection() at the end of the class asks for a
        /// LocalSelection instead of an AbstractSelection.
        /// </summary>
        public AbstractSelection selection (string name) => (AbstractSelection)APIEngine.RunMethod (this, "selection", (int)APIConstants.PLString, name);
        /// <summary>
        /// The set overloads pick a tag from the value's C# type: PLString, PLStringVector or
        /// PLStringMatrix for string, string[] and string[][], and likewise for int and double.
        /// </summary>
        public PropFeature set (string name, string value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLString, value);
        public PropFeature set (string name, string[] value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLStringVector, value);
        public PropFeature set (string name, string[][] value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLStringMatrix, value);
        public PropFeature set (string name, bool value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLBoolean, value);
        /// <summary>
        /// Boolean arrays and matrices take their tag from DataTypeSerializer's class constants
        /// instead of APIConstants, passed without the int cast used elsewhere.
        /// </summary>
        public PropFeature set (string name, bool[] value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_BOOLEAN_ARRAY, value);
        public PropFeature set (string name, bool[][] value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_BOOLEAN_MATRIX, value);
        public PropFeature set (string name, double value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLDouble, value);
        public PropFeature set (string name, double[] value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLDoubleVector, value);
        public PropFeature set (string name, double[][] value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLDoubleMatrix, value);
        public PropFeature set (string name, int value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, value);
        public PropFeature set (string name, int[] value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLIntVector, value);
        public PropFeature set (string name, int[][] value) => (PropFeature)APIEngine.RunMethod (this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLIntMatrix, value);
        /// <summary>
        /// setEntry sends three tagged arguments: the property name, the key and the value, whose
        /// tag follows its C# type.
        /// </summary>
        public PropFeature setEntry (string name, string key, string value) => (PropFeature)APIEngine.RunMethod (this, "setEntry", (int)APIConstants.PLString, name, (int)APIConstants.PLString, key, (int)APIConstants.PLString, value);
        public PropFeature setEntry (string name, string key, bool value) => (PropFeature)APIEngine.RunMethod (this, "setEntry", (int)APIConstants.PLString, name, (int)APIConstants.PLString, key, (int)APIConstants.PLBoolean, value);
        public PropFeature setEntry (string name, string key, double value) => (PropFeature)APIEngine.RunMethod (this, "setEntry", (int)APIConstants.PLString, name, (int)APIConstants.PLString, key, (int)APIConstants.PLDouble, value);
        public PropFeature setEntry (string name, string key, int value) => (PropFeature)APIEngine.RunMethod (this, "setEntry", (int)APIConstants.PLString, name, (int)APIConstants.PLString, key, (int)APIConstants.PLInt, value);
        /// <summary>
        /// setIndex sends the name, the tagged value, then the trailing int tagged PLInt.
        /// </summary>
        public PropFeature setIndex (string name, string value, int vector) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLString, value, (int)APIConstants.PLInt, vector);
        public PropFeature setIndex (string name, string[] value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLStringVector, value, (int)APIConstants.PLInt, index);
        public PropFeature setIndex (string name, bool value, int vector) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLBoolean, value, (int)APIConstants.PLInt, vector);
        /// <summary>
        /// Same serializer tag as the bool[] set overload; the int that follows still uses PLInt.
        /// </summary>
        public PropFeature setIndex (string name, bool[] value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, Rennetor.CommunicationUtil.DataTypeSerializer.CLASS_BOOLEAN_ARRAY, value, (int)APIConstants.PLInt, index);
        public PropFeature setIndex (string name, double value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLDouble, value, (int)APIConstants.PLInt, index);
        public PropFeature setIndex (string name, double[] value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLDoubleVector, value, (int)APIConstants.PLInt, index);
        public PropFeature setIndex (string name, int value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, value, (int)APIConstants.PLInt, index);
        public PropFeature setIndex (string name, int[] value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLIntVector, value, (int)APIConstants.PLInt, index);
        /// <summary>
        /// Two-position overloads exist for scalar values only and append firstIndex then
        /// secondIndex, each tagged PLInt.
        /// </summary>
        public PropFeature setIndex (string name, string value, int firstIndex, int secondIndex) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLString, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex);
        public PropFeature setIndex (string name, bool value, int firstIndex, int secondIndex) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLBoolean, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex);
        public PropFeature setIndex (string name, double value, int firstIndex, int secondIndex) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLDouble, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex);
        public PropFeature setIndex (string name, int value, int firstIndex, int secondIndex) => (PropFeature)APIEngine.RunMethod (this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex);
        /// <summary>
        /// Takes no arguments, so only the method name and this object reach the engine.
        /// </summary>
        public LocalSelection selection () => (LocalSelection)APIEngine.RunMethod (this, "selection");
    }
}
