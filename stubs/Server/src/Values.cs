// Stand-in for the simulation server: the API call values (see Program.cs).
using System;
using System.Collections.Generic;
using System.IO;
using Rennetor.CommunicationUtil;

namespace Rennetor.Server
{
    /// <summary>
    /// A value with the client's type code; code 1000 is a model object, held as its ids.
    /// </summary>
    public record Value(int Code, object Data);

    /// <summary>
    /// Reads the argument stream of an API call (byte 1, the pair count, then per pair byte 1,
    /// the type code, the null or set marker and the value) and writes values back in the codec
    /// of the client's DataTypeSerializer, whose source this program shares.
    /// </summary>
    public static class Values
    {
        public const int ModelEntity = 1000;

        private static readonly Dictionary<int, (Func<Stream, object> Read, Action<Stream, object> Write)> codec = new()
        {
            [DataTypeSerializer.CLASS_STRING] = (s => DataTypeSerializer.readString(s), (s, v) => DataTypeSerializer.writeString(s, (string)v)),
            [DataTypeSerializer.CLASS_STRING_ARRAY] = (s => DataTypeSerializer.readStringArray(s), (s, v) => DataTypeSerializer.writeStringArray(s, (string[])v)),
            [DataTypeSerializer.CLASS_STRING_MATRIX] = (s => DataTypeSerializer.readStringMatrix(s), (s, v) => DataTypeSerializer.writeStringMatrix(s, (string[][])v)),
            [DataTypeSerializer.CLASS_BOOLEAN] = (s => DataTypeSerializer.readBoolean(s), (s, v) => DataTypeSerializer.writeBoolean(s, (bool)v)),
            [DataTypeSerializer.CLASS_BOOLEAN_ARRAY] = (s => DataTypeSerializer.readBooleanArray(s), (s, v) => DataTypeSerializer.writeBooleanArray(s, (bool[])v)),
            [DataTypeSerializer.CLASS_BOOLEAN_MATRIX] = (s => DataTypeSerializer.readBooleanMatrix(s), (s, v) => DataTypeSerializer.writeBooleanMatrix(s, (bool[][])v)),
            [DataTypeSerializer.CLASS_INT] = (s => DataTypeSerializer.readInt(s), (s, v) => DataTypeSerializer.writeInt(s, (int)v)),
            [DataTypeSerializer.CLASS_INT_ARRAY] = (s => DataTypeSerializer.readIntArray(s), (s, v) => DataTypeSerializer.writeIntArray(s, (int[])v)),
            [DataTypeSerializer.CLASS_INT_MATRIX] = (s => DataTypeSerializer.readIntMatrix(s), (s, v) => DataTypeSerializer.writeIntMatrix(s, (int[][])v)),
            [DataTypeSerializer.CLASS_INT_ARRAY3D] = (s => DataTypeSerializer.readInt3DArray(s), (s, v) => DataTypeSerializer.writeInt3DArray(s, (int[][][])v)),
            [DataTypeSerializer.CLASS_INT_ARRAY4D] = (s => DataTypeSerializer.readInt4DArray(s), (s, v) => DataTypeSerializer.writeInt4DArray(s, (int[][][][])v)),
            [DataTypeSerializer.CLASS_BYTE_ARRAY] = (s => DataTypeSerializer.readByteArray(s), (s, v) => DataTypeSerializer.writeByteArray(s, (byte[])v)),
            [DataTypeSerializer.CLASS_LONG] = (s => DataTypeSerializer.readLong(s), (s, v) => DataTypeSerializer.writeLong(s, (long)v)),
            [DataTypeSerializer.CLASS_DOUBLE] = (s => DataTypeSerializer.readDouble(s), (s, v) => DataTypeSerializer.writeDouble(s, (double)v)),
            [DataTypeSerializer.CLASS_DOUBLE_ARRAY] = (s => DataTypeSerializer.readDoubleArray(s), (s, v) => DataTypeSerializer.writeDoubleArray(s, (double[])v)),
            [DataTypeSerializer.CLASS_DOUBLE_MATRIX] = (s => DataTypeSerializer.readDoubleMatrix(s), (s, v) => DataTypeSerializer.writeDoubleMatrix(s, (double[][])v)),
            [DataTypeSerializer.CLASS_DOUBLE_ARRAY3D] = (s => DataTypeSerializer.readDouble3DArray(s), (s, v) => DataTypeSerializer.writeDouble3DArray(s, (double[][][])v)),
            [DataTypeSerializer.CLASS_DOUBLE_ARRAY4D] = (s => DataTypeSerializer.readDouble4DArray(s), (s, v) => DataTypeSerializer.writeDouble4DArray(s, (double[][][][])v)),
            [DataTypeSerializer.CLASS_FLOAT_ARRAY] = (s => DataTypeSerializer.readFloatArray(s), (s, v) => DataTypeSerializer.writeFloatArray(s, (float[])v)),
            [DataTypeSerializer.CLASS_FLOAT_MATRIX] = (s => DataTypeSerializer.readFloatMatrix(s), (s, v) => DataTypeSerializer.writeFloatMatrix(s, (float[][])v)),
            [DataTypeSerializer.CLASS_CHAR] = (s => DataTypeSerializer.readChar(s), (s, v) => DataTypeSerializer.writeChar(s, (char)v)),
        };

        private static readonly Dictionary<Type, int> codes = new()
        {
            [typeof(string)] = DataTypeSerializer.CLASS_STRING,
            [typeof(string[])] = DataTypeSerializer.CLASS_STRING_ARRAY,
            [typeof(string[][])] = DataTypeSerializer.CLASS_STRING_MATRIX,
            [typeof(bool)] = DataTypeSerializer.CLASS_BOOLEAN,
            [typeof(bool[])] = DataTypeSerializer.CLASS_BOOLEAN_ARRAY,
            [typeof(bool[][])] = DataTypeSerializer.CLASS_BOOLEAN_MATRIX,
            [typeof(int)] = DataTypeSerializer.CLASS_INT,
            [typeof(int[])] = DataTypeSerializer.CLASS_INT_ARRAY,
            [typeof(int[][])] = DataTypeSerializer.CLASS_INT_MATRIX,
            [typeof(long)] = DataTypeSerializer.CLASS_LONG,
            [typeof(double)] = DataTypeSerializer.CLASS_DOUBLE,
            [typeof(double[])] = DataTypeSerializer.CLASS_DOUBLE_ARRAY,
            [typeof(double[][])] = DataTypeSerializer.CLASS_DOUBLE_MATRIX,
            [typeof(double[][][])] = DataTypeSerializer.CLASS_DOUBLE_ARRAY3D,
        };

        /// <summary>
        /// The empty value of the type of that full name (an empty text or array, zero, false), or
        /// null for a type the codec has no code for.
        /// </summary>
        public static Value Empty(string typeName)
        {
            Type type = typeName == null ? null : Type.GetType(typeName);
            if (type == null || !codes.TryGetValue(type, out int code))
            {
                return null;
            }
            return new Value(code, type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
        }

        /// <summary>
        /// A text or a number as text (a number set where an expression is read), else null.
        /// </summary>
        public static string Text(Value value)
        {
            return value?.Data is string text ? text : value?.Data is double or int or long ? ((IFormattable)value.Data).ToString(null, System.Globalization.CultureInfo.InvariantCulture) : null;
        }

        public static List<Value> ReadArguments(byte[] arguments)
        {
            List<Value> values = new List<Value>();
            if (arguments == null)
            {
                return values;
            }
            MemoryStream stream = new MemoryStream(arguments);
            stream.ReadByte();
            int count = DataTypeSerializer.readInt(stream);
            for (int i = 0; i < count; i++)
            {
                stream.ReadByte();
                int code = DataTypeSerializer.readInt(stream);
                if (stream.ReadByte() == DataTypeSerializer.DATA_NULL)
                {
                    values.Add(new Value(code, null));
                }
                else if (code == ModelEntity)
                {
                    int modelId = DataTypeSerializer.readInt(stream);
                    stream.ReadByte();
                    values.Add(new Value(code, new[] { modelId, DataTypeSerializer.readInt(stream) }));
                    DataTypeSerializer.readIntArray(stream);
                }
                else
                {
                    values.Add(new Value(code, Codec(code).Read(stream)));
                }
            }
            return values;
        }

        /// <summary>
        /// The type code, the set marker and the value; the null marker alone for null.
        /// </summary>
        public static byte[] Encode(Value value)
        {
            if (value == null || value.Data == null)
            {
                return new[] { DataTypeSerializer.DATA_NULL };
            }
            MemoryStream stream = new MemoryStream();
            DataTypeSerializer.writeInt(stream, value.Code);
            stream.WriteByte(DataTypeSerializer.DATA_SET);
            Codec(value.Code).Write(stream, value.Data);
            return stream.ToArray();
        }

        public static Value Decode(byte[] bytes)
        {
            if (bytes.Length == 1 && bytes[0] == DataTypeSerializer.DATA_NULL)
            {
                return new Value(DataTypeSerializer.CLASS_STRING, null);
            }
            MemoryStream stream = new MemoryStream(bytes);
            int code = DataTypeSerializer.readInt(stream);
            stream.ReadByte();
            return new Value(code, Codec(code).Read(stream));
        }

        private static (Func<Stream, object> Read, Action<Stream, object> Write) Codec(int code)
        {
            if (!codec.TryGetValue(code, out var entry))
            {
                throw new StandInException("Unknown_data_type " + code);
            }
            return entry;
        }
    }
}
