/*
 * Converts values to and from a byte stream in a fixed layout, so a value written by a write
 * method reads back with the matching read method. Every composite form is built from writeInt and
 * the byte helpers. Arrays of any depth go through writeArray and readArray, which nest by passing
 * the next-lower writer or reader as the element function. Deserialize is the one typed entry
 * point: it reads a type code, skips one byte, and looks the code up in Readers. All methods are
 * static and keep no state beyond the stream position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Rennetor.CommunicationUtil
{
    /// <summary>
    /// The codec of the values that API calls carry: each value is preceded by its class type
    /// code where the caller writes one. Numbers are big-endian, strings UTF-8 after their byte
    /// count, arrays their length and then their elements; a null string or array has length -1.
    /// </summary>
    public class DataTypeSerializer
    {
        /// <summary>
        /// Deserialize looks these numbers up in Readers, so a code must have an entry there or the
        /// read throws ArgumentException.
        /// </summary>
        public const int CLASS_STRING = 0;
        public const int CLASS_STRING_ARRAY = 1;
        public const int CLASS_STRING_MATRIX = 2;
        public const int CLASS_BOOLEAN = 3;
        public const int CLASS_BOOLEAN_ARRAY = 4;
        public const int CLASS_INT = 5;
        public const int CLASS_INT_ARRAY = 6;
        public const int CLASS_INT_MATRIX = 7;
        public const int CLASS_INT_ARRAY3D = 8;
        public const int CLASS_INT_ARRAY4D = 9;
        public const int CLASS_BYTE_ARRAY = 10;
        public const int CLASS_LONG = 11;
        public const int CLASS_DOUBLE = 12;
        public const int CLASS_DOUBLE_ARRAY = 13;
        public const int CLASS_DOUBLE_MATRIX = 14;
        public const int CLASS_DOUBLE_ARRAY3D = 15;
        public const int CLASS_DOUBLE_ARRAY4D = 16;
        public const int CLASS_FLOAT_ARRAY = 17;
        public const int CLASS_FLOAT_MATRIX = 18;
        public const int CLASS_BOOLEAN_MATRIX = 20;
        public const int CLASS_CHAR = 21;

        /// <summary>
        /// DATA_NULL and DATA_FALSE share the byte 0, and DATA_SET and DATA_TRUE share 1.
        /// </summary>
        public const byte DATA_NULL = 0;
        public const byte DATA_SET = 1;
        public const byte DATA_FALSE = 0;
        public const byte DATA_TRUE = 1;

        public static void writeInt(Stream stream, int value)
        {
            // The four bytes are written most significant first, and each cast keeps the low eight
            // bits of the shifted value, so 258 becomes 00 00 01 02 and -1 becomes FF FF FF FF.
            for (int shift = 24; shift >= 0; shift -= 8)
            {
                stream.WriteByte((byte)(value >> shift));
            }
        }

        public static int readInt(Stream stream)
        {
            int value = 0;
            for (int i = 0; i < 4; i++)
            {
                // Each step shifts the bytes read so far up one byte and adds the next, undoing
                // writeInt: 00 00 01 02 gives 258, and four FF bytes fill all 32 bits and give -1
                // because int shifts wrap.
                value = (value << 8) | readByte(stream);
            }
            return value;
        }

        public static void writeLong(Stream stream, long value)
        {
            // The high 32 bits go first, then the low 32, keeping all eight bytes big-endian.
            writeInt(stream, (int)(value >> 32));
            writeInt(stream, (int)value);
        }

        public static long readLong(Stream stream)
        {
            long high = readInt(stream);
            // The low half is widened as uint so it adds no sign bits. For 0x0000000180000000 the
            // low int is negative, and widening it as a signed value would set all of the high 32
            // bits.
            return (high << 32) | (uint)readInt(stream);
        }

        public static void writeDouble(Stream stream, double value)
        {
            // The double travels as its 64 IEEE 754 bits, so infinities, negative zero and NaN bit
            // patterns come back unchanged.
            writeLong(stream, BitConverter.DoubleToInt64Bits(value));
        }

        public static double readDouble(Stream stream)
        {
            return BitConverter.Int64BitsToDouble(readLong(stream));
        }

        public static void writeFloat(Stream stream, float value)
        {
            // GetBytes and ToInt32 use the same machine byte order, so the int holds the float's
            // bit pattern, which writeInt then sends big-endian.
            writeInt(stream, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
        }

        public static float readFloat(Stream stream)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(readInt(stream)), 0);
        }

        public static void writeChar(Stream stream, char value)
        {
            // A char is one UTF-16 code unit, sent as two bytes with the high one first.
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        public static char readChar(Stream stream)
        {
            // C# evaluates operands left to right, so the first byte read is the high one,
            // matching writeChar.
            return (char)((readByte(stream) << 8) | readByte(stream));
        }

        public static void writeBoolean(Stream stream, bool value)
        {
            stream.WriteByte(value ? DATA_TRUE : DATA_FALSE);
        }

        public static bool readBoolean(Stream stream)
        {
            // Only the byte 1 reads as true; 0 and every other value read as false.
            return readByte(stream) == DATA_TRUE;
        }

        public static void writeString(Stream stream, string value)
        {
            if (value == null)
            {
                // -1 marks null. An empty string writes length 0 and no bytes, and it reads back
                // as an empty string, not null.
                writeInt(stream, -1);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            // The length is the UTF-8 byte count, not the character count, so "é" writes length 2
            // and two bytes.
            writeInt(stream, bytes.Length);
            stream.Write(bytes, 0, bytes.Length);
        }

        public static string readString(Stream stream)
        {
            int length = readInt(stream);
            // Any negative length reads as null, not only -1.
            return length < 0 ? null : Encoding.UTF8.GetString(readBytes(stream, length));
        }

        public static void writeByteArray(Stream stream, byte[] value)
        {
            writeInt(stream, value == null ? -1 : value.Length);
            if (value != null)
            {
                stream.Write(value, 0, value.Length);
            }
        }

        public static byte[] readByteArray(Stream stream)
        {
            int length = readInt(stream);
            return length < 0 ? null : readBytes(stream, length);
        }

        /// <summary>
        /// Each array form passes the writer or reader of one level down. A matrix is therefore its
        /// row count and then each row with its own count, so rows may differ in length, and a null
        /// row is written as -1 and read back as null.
        /// </summary>
        public static void writeStringArray(Stream stream, string[] value) { writeArray(stream, value, writeString); }
        public static string[] readStringArray(Stream stream) { return readArray(stream, readString); }
        public static void writeStringMatrix(Stream stream, string[][] value) { writeArray(stream, value, writeStringArray); }
        public static string[][] readStringMatrix(Stream stream) { return readArray(stream, readStringArray); }
        public static void writeBooleanArray(Stream stream, bool[] value) { writeArray(stream, value, writeBoolean); }
        public static bool[] readBooleanArray(Stream stream) { return readArray(stream, readBoolean); }
        public static void writeBooleanMatrix(Stream stream, bool[][] value) { writeArray(stream, value, writeBooleanArray); }
        public static bool[][] readBooleanMatrix(Stream stream) { return readArray(stream, readBooleanArray); }
        public static void writeIntArray(Stream stream, int[] value) { writeArray(stream, value, writeInt); }
        public static int[] readIntArray(Stream stream) { return readArray(stream, readInt); }
        public static void writeIntMatrix(Stream stream, int[][] value) { writeArray(stream, value, writeIntArray); }
        public static int[][] readIntMatrix(Stream stream) { return readArray(stream, readIntArray); }
        public static void writeInt3DArray(Stream stream, int[][][] value) { writeArray(stream, value, writeIntMatrix); }
        public static int[][][] readInt3DArray(Stream stream) { return readArray(stream, readIntMatrix); }
        public static void writeInt4DArray(Stream stream, int[][][][] value) { writeArray(stream, value, writeInt3DArray); }
        public static int[][][][] readInt4DArray(Stream stream) { return readArray(stream, readInt3DArray); }
        public static void writeDoubleArray(Stream stream, double[] value) { writeArray(stream, value, writeDouble); }
        public static double[] readDoubleArray(Stream stream) { return readArray(stream, readDouble); }
        public static void writeDoubleMatrix(Stream stream, double[][] value) { writeArray(stream, value, writeDoubleArray); }
        public static double[][] readDoubleMatrix(Stream stream) { return readArray(stream, readDoubleArray); }
        public static void writeDouble3DArray(Stream stream, double[][][] value) { writeArray(stream, value, writeDoubleMatrix); }
        public static double[][][] readDouble3DArray(Stream stream) { return readArray(stream, readDoubleMatrix); }
        public static void writeDouble4DArray(Stream stream, double[][][][] value) { writeArray(stream, value, writeDouble3DArray); }
        public static double[][][][] readDouble4DArray(Stream stream) { return readArray(stream, readDouble3DArray); }
        public static void writeFloatArray(Stream stream, float[] value) { writeArray(stream, value, writeFloat); }
        public static float[] readFloatArray(Stream stream) { return readArray(stream, readFloat); }
        public static void writeFloatMatrix(Stream stream, float[][] value) { writeArray(stream, value, writeFloatArray); }
        public static float[][] readFloatMatrix(Stream stream) { return readArray(stream, readFloatArray); }

        /// <summary>
        /// Reads one value that starts with its type code and the set marker.
        /// </summary>
        public static object Deserialize(byte[] value)
        {
            // The layout expected is a four-byte type code, then one byte that is read and
            // discarded whatever its value, then the value in the matching format. For example, 00
            // 00 00 05, 01, 00 00 01 02 returns the boxed int 258.
            MemoryStream stream = new MemoryStream(value);
            int type = readInt(stream);
            stream.ReadByte();
            Func<Stream, object> read;
            // A code with no entry in Readers throws ArgumentException before any of the value is
            // read.
            if (!Readers.TryGetValue(type, out read))
            {
                throw new ArgumentException("Unknown data type " + type);
            }
            return read(stream);
        }

        /// <summary>
        /// Maps each type code to a reader that returns its result boxed as object.
        /// </summary>
        private static readonly Dictionary<int, Func<Stream, object>> Readers = new Dictionary<int, Func<Stream, object>>
        {
            { CLASS_STRING, s => readString(s) }, { CLASS_STRING_ARRAY, s => readStringArray(s) }, { CLASS_STRING_MATRIX, s => readStringMatrix(s) },
            { CLASS_BOOLEAN, s => readBoolean(s) }, { CLASS_BOOLEAN_ARRAY, s => readBooleanArray(s) }, { CLASS_BOOLEAN_MATRIX, s => readBooleanMatrix(s) },
            { CLASS_INT, s => readInt(s) }, { CLASS_INT_ARRAY, s => readIntArray(s) }, { CLASS_INT_MATRIX, s => readIntMatrix(s) },
            { CLASS_INT_ARRAY3D, s => readInt3DArray(s) }, { CLASS_INT_ARRAY4D, s => readInt4DArray(s) }, { CLASS_BYTE_ARRAY, s => readByteArray(s) },
            { CLASS_LONG, s => readLong(s) }, { CLASS_DOUBLE, s => readDouble(s) }, { CLASS_DOUBLE_ARRAY, s => readDoubleArray(s) },
            { CLASS_DOUBLE_MATRIX, s => readDoubleMatrix(s) }, { CLASS_DOUBLE_ARRAY3D, s => readDouble3DArray(s) }, { CLASS_DOUBLE_ARRAY4D, s => readDouble4DArray(s) },
            { CLASS_FLOAT_ARRAY, s => readFloatArray(s) }, { CLASS_FLOAT_MATRIX, s => readFloatMatrix(s) }, { CLASS_CHAR, s => readChar(s) }
        };

        private static void writeArray<T>(Stream stream, T[] value, Action<Stream, T> writeElement)
        {
            // -1 marks a null array. Otherwise the count is followed by each element written with
            // writeElement, so an empty array is only its count of 0.
            writeInt(stream, value == null ? -1 : value.Length);
            if (value != null)
            {
                foreach (T element in value)
                {
                    writeElement(stream, element);
                }
            }
        }

        private static T[] readArray<T>(Stream stream, Func<Stream, T> readElement)
        {
            int length = readInt(stream);
            // Negative counts give null, which keeps null and empty arrays distinct.
            if (length < 0)
            {
                return null;
            }
            T[] value = new T[length];
            for (int i = 0; i < length; i++)
            {
                value[i] = readElement(stream);
            }
            return value;
        }

        private static int readByte(Stream stream)
        {
            // Stream.ReadByte returns -1 at the end of the stream, and this check turns that into
            // EndOfStreamException so a short buffer fails instead of yielding a wrong value.
            int value = stream.ReadByte();
            if (value < 0)
            {
                throw new EndOfStreamException();
            }
            return value;
        }

        private static byte[] readBytes(Stream stream, int length)
        {
            byte[] bytes = new byte[length];
            int read = 0;
            // Stream.Read may return fewer bytes than asked, so the loop runs until length bytes
            // are in, and a return of zero means the stream ended early and throws. A length of 0
            // returns an empty array without reading.
            while (read < length)
            {
                int count = stream.Read(bytes, read, length - read);
                if (count <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += count;
            }
            return bytes;
        }
    }
}
