using VelteLix.Engine;
using System;

namespace VelteLix
{
    /// <summary>
    /// Proxy for a selection feature: every member forwards its name and typed arguments to
    /// APIEngine.RunMethod and casts the result, so no state is kept here beyond the inherited IDs.
    /// </summary>
    public class SelectionFeatureImpl : SelectionImpl, SelectionFeature, Selection, AbstractSelection, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
    {
        /// <summary>
        /// The three IDs are passed unchanged to the base and identify the remote object for every
        /// later call.
        /// </summary>
        internal SelectionFeatureImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }
        /// <summary>
        /// The returned proxy is cast to SelectionFeature; a remote result of another type throws
        /// InvalidCastException here.
        /// </summary>
        public SelectionFeature model (string modelTag) => (SelectionFeature)APIEngine.RunMethod (this, "model", 0, modelTag);
        public String[] getAllowedPropertyValues (string name) => (String[])APIEngine.RunMethod (this, "getAllowedPropertyValues", 0, name);
        public Boolean getBoolean (string name) => (Boolean)APIEngine.RunMethod (this, "getBoolean", 0, name);
        public Boolean[] getBooleanArray (string name) => (Boolean[])APIEngine.RunMethod (this, "getBooleanArray", 0, name);
        public Boolean[][] getBooleanMatrix (string name) => (Boolean[][])APIEngine.RunMethod (this, "getBooleanMatrix", 0, name);
        public double getDouble (string name) => (double)APIEngine.RunMethod (this, "getDouble", 0, name);
        public double[] getDoubleArray (string name) => (double[])APIEngine.RunMethod (this, "getDoubleArray", 0, name);
        public double[][] getDoubleMatrix (string name) => (double[][])APIEngine.RunMethod (this, "getDoubleMatrix", 0, name);
        /// <summary>
        /// Each argument is preceded by its type code: 0 marks a string, so name and key both go as
        /// strings.
        /// </summary>
        public int getEntryKeyIndex (string name, string key) => (int)APIEngine.RunMethod (this, "getEntryKeyIndex", 0, name, 0, key);
        public String[] getEntryKeys (string name) => (String[])APIEngine.RunMethod (this, "getEntryKeys", 0, name);
        public int getInt (string name) => (int)APIEngine.RunMethod (this, "getInt", 0, name);
        public int[] getIntArray (string name) => (int[])APIEngine.RunMethod (this, "getIntArray", 0, name);
        public int[][] getIntMatrix (string name) => (int[][])APIEngine.RunMethod (this, "getIntMatrix", 0, name);
        public String getString (string name) => (String)APIEngine.RunMethod (this, "getString", 0, name);
        public String getString (string name, string key) => (String)APIEngine.RunMethod (this, "getString", 0, name, 0, key);
        /// <summary>
        /// Code 5 marks an int, so this overload differs from the key overload only by the code
        /// sent before the index.
        /// </summary>
        public String getString (string name, int index) => (String)APIEngine.RunMethod (this, "getString", 0, name, 5, index);
        public String getString (string name, int firstIndex, int secondIndex) => (String)APIEngine.RunMethod (this, "getString", 0, name, 5, firstIndex, 5, secondIndex);
        public String[] getStringArray (string name) => (String[])APIEngine.RunMethod (this, "getStringArray", 0, name);
        public String[][] getStringMatrix (string name) => (String[][])APIEngine.RunMethod (this, "getStringMatrix", 0, name);
        public String getType () => (String)APIEngine.RunMethod (this, "getType");
        public String getValueType (string name) => (String)APIEngine.RunMethod (this, "getValueType", 0, name);
        public Boolean hasProperty (string name) => (Boolean)APIEngine.RunMethod (this, "hasProperty", 0, name);
        public Boolean hasSelection () => (Boolean)APIEngine.RunMethod (this, "hasSelection");
        /// <summary>
        /// Four arguments go in the order name, first, last, new position; reordering them here
        /// changes which items the engine moves.
        /// </summary>
        public PropFeature move (string name, int firstIndex, int lastIndex, int newPosition) => (PropFeature)APIEngine.RunMethod (this, "move", 0, name, 5, firstIndex, 5, lastIndex, 5, newPosition);
        public String[] properties () => (String[])APIEngine.RunMethod (this, "properties");
        public PropFeature remove (string name, int index) => (PropFeature)APIEngine.RunMethod (this, "remove", 0, name, 5, index);
        public AbstractSelection selection (string name) => (AbstractSelection)APIEngine.RunMethod (this, "selection", 0, name);
        /// <summary>
        /// The set overloads differ only by type code: 0 string, 1 string[], 2 string[][], 3 bool,
        /// 4 bool[], 20 bool[][], 12 double, 13 double[], 14 double[][], 5 int, 6 int[], 7 int[][].
        /// A new overload must send the matching code.
        /// </summary>
        public PropFeature set (string name, string value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 0, value);
        public PropFeature set (string name, string[] value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 1, value);
        public PropFeature set (string name, string[][] value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 2, value);
        public PropFeature set (string name, bool value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 3, value);
        public PropFeature set (string name, bool[] value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 4, value);
        /// <summary>
        /// The bool matrix uses code 20, not the next number after 4, so the codes are not
        /// sequential per element type.
        /// </summary>
        public PropFeature set (string name, bool[][] value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 20, value);
        public PropFeature set (string name, double value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 12, value);
        public PropFeature set (string name, double[] value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 13, value);
        public PropFeature set (string name, double[][] value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 14, value);
        public PropFeature set (string name, int value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 5, value);
        public PropFeature set (string name, int[] value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 6, value);
        public PropFeature set (string name, int[][] value) => (PropFeature)APIEngine.RunMethod (this, "set", 0, name, 7, value);
        /// <summary>
        /// setEntry always sends name and key as strings (code 0, 0), followed by the value's own
        /// type code.
        /// </summary>
        public PropFeature setEntry (string name, string key, string value) => (PropFeature)APIEngine.RunMethod (this, "setEntry", 0, name, 0, key, 0, value);
        public PropFeature setEntry (string name, string key, bool value) => (PropFeature)APIEngine.RunMethod (this, "setEntry", 0, name, 0, key, 3, value);
        public PropFeature setEntry (string name, string key, double value) => (PropFeature)APIEngine.RunMethod (this, "setEntry", 0, name, 0, key, 12, value);
        public PropFeature setEntry (string name, string key, int value) => (PropFeature)APIEngine.RunMethod (this, "setEntry", 0, name, 0, key, 5, value);
        /// <summary>
        /// The value's code comes first, then code 5 for the index; two-index overloads append a
        /// second code-5 pair.
        /// </summary>
        public PropFeature setIndex (string name, string value, int vector) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 0, value, 5, vector);
        public PropFeature setIndex (string name, string[] value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 1, value, 5, index);
        public PropFeature setIndex (string name, bool value, int vector) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 3, value, 5, vector);
        public PropFeature setIndex (string name, bool[] value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 4, value, 5, index);
        public PropFeature setIndex (string name, double value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 12, value, 5, index);
        public PropFeature setIndex (string name, double[] value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 13, value, 5, index);
        public PropFeature setIndex (string name, int value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 5, value, 5, index);
        public PropFeature setIndex (string name, int[] value, int index) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 6, value, 5, index);
        public PropFeature setIndex (string name, string value, int firstIndex, int secondIndex) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 0, value, 5, firstIndex, 5, secondIndex);
        public PropFeature setIndex (string name, bool value, int firstIndex, int secondIndex) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 3, value, 5, firstIndex, 5, secondIndex);
        public PropFeature setIndex (string name, double value, int firstIndex, int secondIndex) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 12, value, 5, firstIndex, 5, secondIndex);
        public PropFeature setIndex (string name, int value, int firstIndex, int secondIndex) => (PropFeature)APIEngine.RunMethod (this, "setIndex", 0, name, 5, value, 5, firstIndex, 5, secondIndex);
        /// <summary>
        /// Parameterless overload returning LocalSelection; selection(name) above returns
        /// AbstractSelection instead.
        /// </summary>
        public LocalSelection selection () => (LocalSelection)APIEngine.RunMethod (this, "selection");
    }
}
