    /*
     * Implements PhysicsProp as a thin proxy: every method forwards to APIEngine.RunMethod with
     * the server method's name and its arguments. Whatever getReturnValue produces is then cast to
     * the declared return type. Each argument is preceded by an int code from APIConstants naming
     * its type, so the server receives type-value pairs and can tell overloads apart, for example
     * PLInt from PLDouble. The setters return the PhysicsProp the server answers with, which
     * getReturnValue builds through the internal constructor.
     */
    using VelteLix.Engine;

    namespace VelteLix {
      namespace PhysicsPkg {
        /// <summary>
        /// Implementation of the <see cref="PhysicsProp"/> interface.
        /// </summary>
        public class PhysicsPropImpl : ModelEntityImpl, PhysicsProp {
          /// <summary>
          /// Must keep the (int, int, int[]) signature, because getReturnValue finds it by
          /// reflection as a non-public instance constructor, and an internal constructor
          /// qualifies.
          /// </summary>
          internal PhysicsPropImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }

          public string[] getAllowedPropertyValues(string name)
          {
            // Sends one pair, PLString followed by the name; the string[] cast throws
            // InvalidCastException if the server value deserializes to another type.
            return (string[]) APIEngine.RunMethod(this, "getAllowedPropertyValues", (int)APIConstants.PLString, name);
          }

          public bool getBoolean(string name)
          {
            // The result is unboxed, so the server value must deserialize to a bool.
            return (bool) APIEngine.RunMethod(this, "getBoolean", (int)APIConstants.PLString, name);
          }

          public string[][] getDblStringArray(string pname)
          {
            // Calls a different server method than getStringMatrix, although both return
            // string[][].
            return (string[][]) APIEngine.RunMethod(this, "getDblStringArray", (int)APIConstants.PLString, pname);
          }

          public double[] getDoubleArray(string name)
          {
            return (double[]) APIEngine.RunMethod(this, "getDoubleArray", (int)APIConstants.PLString, name);
          }

          public double[][] getDoubleMatrix(string name)
          {
            return (double[][]) APIEngine.RunMethod(this, "getDoubleMatrix", (int)APIConstants.PLString, name);
          }

          public string getString(string name)
          {
            return (string) APIEngine.RunMethod(this, "getString", (int)APIConstants.PLString, name);
          }

          public string[] getStringArray(string pname)
          {
            return (string[]) APIEngine.RunMethod(this, "getStringArray", (int)APIConstants.PLString, pname);
          }

          public string[][] getStringMatrix(string pname)
          {
            return (string[][]) APIEngine.RunMethod(this, "getStringMatrix", (int)APIConstants.PLString, pname);
          }

          public string getValueType(string name)
          {
            return (string) APIEngine.RunMethod(this, "getValueType", (int)APIConstants.PLString, name);
          }

          public bool hasProperty(string name)
          {
            return (bool) APIEngine.RunMethod(this, "hasProperty", (int)APIConstants.PLString, name);
          }

          public string[] properties()
          {
            // Takes no arguments, so no type codes are sent.
            return (string[]) APIEngine.RunMethod(this, "properties");
          }

          public PhysicsProp set(string pname, string value)
          {
            // Sends two pairs: the property name as PLString, then the value with the code that
            // matches its C# type.
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLString, value);
          }

          public PhysicsProp set(string pname, string[] value)
          {
            // Arrays use the vector codes and jagged arrays the matrix codes, for strings, doubles
            // and ints alike.
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLStringVector, value);
          }

          public PhysicsProp set(string pname, string[][] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLStringMatrix, value);
          }

          public PhysicsProp set(string name, bool value)
          {
            // Booleans travel under PLBoolean; only this overload and one setIndex overload send
            // that code.
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, name, (int)APIConstants.PLBoolean, value);
          }

          public PhysicsProp set(string pname, double value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLDouble, value);
          }

          public PhysicsProp set(string pname, double[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLDoubleVector, value);
          }

          public PhysicsProp set(string pname, double[][] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLDoubleMatrix, value);
          }

          public PhysicsProp set(string pname, int value)
          {
            // An integer literal such as set("n", 3) binds here and travels as PLInt, not
            // PLDouble; pass 3.0 to send a double.
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, value);
          }

          public PhysicsProp set(string pname, int[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLIntVector, value);
          }

          public PhysicsProp set(string pname, int[][] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLIntMatrix, value);
          }

          public PhysicsProp set(string pname, int pos, string value)
          {
            // The position sits between name and value: set("p", 2, "x") sends PLString, "p",
            // PLInt, 2, PLString, "x".
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos, (int)APIConstants.PLString, value);
          }

          public PhysicsProp set(string pname, int pos, string[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos, (int)APIConstants.PLStringVector, value);
          }

          public PhysicsProp set(string pname, int pos, double value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos, (int)APIConstants.PLDouble, value);
          }

          public PhysicsProp set(string pname, int pos, double[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos, (int)APIConstants.PLDoubleVector, value);
          }

          public PhysicsProp set(string pname, int pos, int value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos, (int)APIConstants.PLInt, value);
          }

          public PhysicsProp set(string pname, int pos, int[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos, (int)APIConstants.PLIntVector, value);
          }

          public PhysicsProp set(string pname, int pos1, int pos2, string value)
          {
            // Two PLInt positions precede the value, which makes four type-value pairs in all.
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos1, (int)APIConstants.PLInt, pos2, (int)APIConstants.PLString, value);
          }

          public PhysicsProp set(string pname, int pos1, int pos2, double value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos1, (int)APIConstants.PLInt, pos2, (int)APIConstants.PLDouble, value);
          }

          public PhysicsProp set(string pname, int pos1, int pos2, int value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", (int)APIConstants.PLString, pname, (int)APIConstants.PLInt, pos1, (int)APIConstants.PLInt, pos2, (int)APIConstants.PLInt, value);
          }

          public PhysicsProp setIndex(string name, string value, int vector)
          {
            // Unlike set with a position, setIndex sends the value before the index; the int named
            // vector here is sent as that trailing PLInt.
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLString, value, (int)APIConstants.PLInt, vector);
          }

          public PhysicsProp setIndex(string name, string[] value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLStringVector, value, (int)APIConstants.PLInt, index);
          }

          public PhysicsProp setIndex(string name, bool value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLBoolean, value, (int)APIConstants.PLInt, index);
          }

          public PhysicsProp setIndex(string name, double value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLDouble, value, (int)APIConstants.PLInt, index);
          }

          public PhysicsProp setIndex(string name, double[] value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLDoubleVector, value, (int)APIConstants.PLInt, index);
          }

          public PhysicsProp setIndex(string name, int value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, value, (int)APIConstants.PLInt, index);
          }

          public PhysicsProp setIndex(string name, int[] value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLIntVector, value, (int)APIConstants.PLInt, index);
          }

          public PhysicsProp setIndex(string name, string value, int firstIndex, int secondIndex)
          {
            // Both indices follow the value, first then second, each tagged PLInt.
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLString, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex);
          }

          public PhysicsProp setIndex(string name, double value, int firstIndex, int secondIndex)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLDouble, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex);
          }

          public PhysicsProp setIndex(string name, int value, int firstIndex, int secondIndex)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", (int)APIConstants.PLString, name, (int)APIConstants.PLInt, value, (int)APIConstants.PLInt, firstIndex, (int)APIConstants.PLInt, secondIndex);
          }
          public bool hasParam(string pname)
          {
            // hasParam and param call their own server methods, separate from hasProperty and
            // properties.
            return (bool) APIEngine.RunMethod(this, "hasParam", (int)APIConstants.PLString, pname);
          }

          public string[] param()
          {
            // The parameter name list is requested with an empty argument list.
            return (string[]) APIEngine.RunMethod(this, "param");
          }
        }
      }
    }
