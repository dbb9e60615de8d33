    using VelteLix.Engine;

    namespace VelteLix {
      namespace PhysicsPkg {
        /// <summary>
        /// Implementation of the <see cref="PhysicsProp"/> interface.
        /// </summary>
        public class PhysicsPropImpl : ModelEntityImpl, PhysicsProp {
          /// <summary>
          /// getReturnValue in APIEngine finds this internal (int, int, int[]) constructor by
          /// reflection, so its signature and non-public access must stay as they are.
          /// </summary>
          internal PhysicsPropImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }

          /// <summary>
          /// Every argument goes to the server as a pair: a type code, then the value. Code 0 marks
          /// a string.
          /// </summary>
          public string[] getAllowedPropertyValues(string name)
          {
            return (string[]) APIEngine.RunMethod(this, "getAllowedPropertyValues", 0, name);
          }

          public bool getBoolean(string name)
          {
            return (bool) APIEngine.RunMethod(this, "getBoolean", 0, name);
          }

          /// <summary>
          /// The return is cast straight from the decoded server value, so a reply of any other
          /// shape throws InvalidCastException.
          /// </summary>
          public string[][] getDblStringArray(string pname)
          {
            return (string[][]) APIEngine.RunMethod(this, "getDblStringArray", 0, pname);
          }

          public double[] getDoubleArray(string name)
          {
            return (double[]) APIEngine.RunMethod(this, "getDoubleArray", 0, name);
          }

          public double[][] getDoubleMatrix(string name)
          {
            return (double[][]) APIEngine.RunMethod(this, "getDoubleMatrix", 0, name);
          }

          public string getString(string name)
          {
            return (string) APIEngine.RunMethod(this, "getString", 0, name);
          }

          public string[] getStringArray(string pname)
          {
            return (string[]) APIEngine.RunMethod(this, "getStringArray", 0, pname);
          }

          public string[][] getStringMatrix(string pname)
          {
            return (string[][]) APIEngine.RunMethod(this, "getStringMatrix", 0, pname);
          }

          public string getValueType(string name)
          {
            return (string) APIEngine.RunMethod(this, "getValueType", 0, name);
          }

          public bool hasProperty(string name)
          {
            return (bool) APIEngine.RunMethod(this, "hasProperty", 0, name);
          }

          /// <summary>
          /// Takes no arguments, so no type code pairs are sent.
          /// </summary>
          public string[] properties()
          {
            return (string[]) APIEngine.RunMethod(this, "properties");
          }

          /// <summary>
          /// Each set returns the PhysicsProp the server sends back, so calls can be chained.
          /// </summary>
          public PhysicsProp set(string pname, string value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 0, value);
          }

          /// <summary>
          /// Type code 1 is a string array and 2 is a string matrix.
          /// </summary>
          public PhysicsProp set(string pname, string[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 1, value);
          }

          public PhysicsProp set(string pname, string[][] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 2, value);
          }

          /// <summary>
          /// Type code 3 is a bool.
          /// </summary>
          public PhysicsProp set(string name, bool value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, name, 3, value);
          }

          /// <summary>
          /// Type code 12 is a double, 13 a double array and 14 a double matrix.
          /// </summary>
          public PhysicsProp set(string pname, double value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 12, value);
          }

          public PhysicsProp set(string pname, double[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 13, value);
          }

          public PhysicsProp set(string pname, double[][] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 14, value);
          }

          /// <summary>
          /// Type code 5 is an int, 6 an int array and 7 an int matrix.
          /// </summary>
          public PhysicsProp set(string pname, int value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, value);
          }

          public PhysicsProp set(string pname, int[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 6, value);
          }

          public PhysicsProp set(string pname, int[][] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 7, value);
          }

          /// <summary>
          /// The position goes first as an int (code 5), then the value with its own code.
          /// </summary>
          public PhysicsProp set(string pname, int pos, string value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos, 0, value);
          }

          public PhysicsProp set(string pname, int pos, string[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos, 1, value);
          }

          public PhysicsProp set(string pname, int pos, double value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos, 12, value);
          }

          public PhysicsProp set(string pname, int pos, double[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos, 13, value);
          }

          public PhysicsProp set(string pname, int pos, int value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos, 5, value);
          }

          public PhysicsProp set(string pname, int pos, int[] value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos, 6, value);
          }

          /// <summary>
          /// Two positions, each sent as an int with code 5, come before the value.
          /// </summary>
          public PhysicsProp set(string pname, int pos1, int pos2, string value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos1, 5, pos2, 0, value);
          }

          public PhysicsProp set(string pname, int pos1, int pos2, double value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos1, 5, pos2, 12, value);
          }

          public PhysicsProp set(string pname, int pos1, int pos2, int value)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "set", 0, pname, 5, pos1, 5, pos2, 5, value);
          }

          /// <summary>
          /// Unlike set, setIndex sends the value first and the index or indices after it.
          /// </summary>
          public PhysicsProp setIndex(string name, string value, int vector)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 0, value, 5, vector);
          }

          public PhysicsProp setIndex(string name, string[] value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 1, value, 5, index);
          }

          public PhysicsProp setIndex(string name, bool value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 3, value, 5, index);
          }

          public PhysicsProp setIndex(string name, double value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 12, value, 5, index);
          }

          public PhysicsProp setIndex(string name, double[] value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 13, value, 5, index);
          }

          public PhysicsProp setIndex(string name, int value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 5, value, 5, index);
          }

          public PhysicsProp setIndex(string name, int[] value, int index)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 6, value, 5, index);
          }

          /// <summary>
          /// The first and second indices follow the value in that order.
          /// </summary>
          public PhysicsProp setIndex(string name, string value, int firstIndex, int secondIndex)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 0, value, 5, firstIndex, 5, secondIndex);
          }

          public PhysicsProp setIndex(string name, double value, int firstIndex, int secondIndex)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 12, value, 5, firstIndex, 5, secondIndex);
          }

          public PhysicsProp setIndex(string name, int value, int firstIndex, int secondIndex)
          {
            return (PhysicsProp) APIEngine.RunMethod(this, "setIndex", 0, name, 5, value, 5, firstIndex, 5, secondIndex);
          }
          public bool hasParam(string pname)
          {
            return (bool) APIEngine.RunMethod(this, "hasParam", 0, pname);
          }

          public string[] param()
          {
            return (string[]) APIEngine.RunMethod(this, "param");
          }
        }
      }
    }
