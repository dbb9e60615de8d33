/*
 * Checks the binary serializer used by the communication layer. Every value type, array depth and
 * null must write to a stream and read back equal, and each read must consume exactly the bytes
 * its write produced. The byte-level test pins the wire format: numbers are big-endian, and a
 * string is a length prefix followed by its UTF-8 bytes.
 */
using System;
using System.IO;
using Rennetor.CommunicationUtil;
using Xunit;

namespace Tests.Communication
{
    public class DataTypeSerializerTests
    {
        /// <summary>
        /// Writes the value twice, reads twice and returns the second read. If a read took too few
        /// or too many bytes, the second copy would start at the wrong place and come back wrong or
        /// throw. The result is returned as object, so one helper serves every type.
        /// </summary>
        private static object RoundTrip<T>(Action<Stream, T> write, Func<Stream, T> read, T value)
        {
            MemoryStream stream = new MemoryStream();
            write(stream, value);
            write(stream, value);
            // Rewinds so reading starts at the first copy.
            stream.Position = 0;
            read(stream);
            // The second copy is read from where the first one ended.
            return read(stream);
        }

        [Fact]
        public void EveryTypeAndNullSurviveARoundTrip()
        {
            Assert.Equal("ä-é ✓", RoundTrip(DataTypeSerializer.writeString, DataTypeSerializer.readString, "ä-é ✓"));
            // Null and empty elements must stay distinct: the array holds a string, a null and an
            // empty string.
            Assert.Equal(new[] { "a", null, "" }, RoundTrip(DataTypeSerializer.writeStringArray, DataTypeSerializer.readStringArray, new[] { "a", null, "" }));
            Assert.Equal(new[] { new[] { "a" }, null }, RoundTrip(DataTypeSerializer.writeStringMatrix, DataTypeSerializer.readStringMatrix, new[] { new[] { "a" }, null }));
            Assert.Equal(true, RoundTrip(DataTypeSerializer.writeBoolean, DataTypeSerializer.readBoolean, true));
            Assert.Equal(new[] { true, false }, RoundTrip(DataTypeSerializer.writeBooleanArray, DataTypeSerializer.readBooleanArray, new[] { true, false }));
            Assert.Equal(new[] { new[] { false } }, RoundTrip(DataTypeSerializer.writeBooleanMatrix, DataTypeSerializer.readBooleanMatrix, new[] { new[] { false } }));
            Assert.Equal(-2, RoundTrip(DataTypeSerializer.writeInt, DataTypeSerializer.readInt, -2));
            // The int extremes check that the sign and all 32 bits survive.
            Assert.Equal(new[] { int.MinValue, int.MaxValue }, RoundTrip(DataTypeSerializer.writeIntArray, DataTypeSerializer.readIntArray, new[] { int.MinValue, int.MaxValue }));
            Assert.Equal(new[] { new[] { 1, 2 } }, RoundTrip(DataTypeSerializer.writeIntMatrix, DataTypeSerializer.readIntMatrix, new[] { new[] { 1, 2 } }));
            Assert.Equal(new[] { new[] { new[] { 3 } } }, RoundTrip(DataTypeSerializer.writeInt3DArray, DataTypeSerializer.readInt3DArray, new[] { new[] { new[] { 3 } } }));
            Assert.Equal(new[] { new[] { new[] { new[] { 4 } } } }, RoundTrip(DataTypeSerializer.writeInt4DArray, DataTypeSerializer.readInt4DArray, new[] { new[] { new[] { new[] { 4 } } } }));
            Assert.Equal(new byte[] { 0, 255 }, RoundTrip(DataTypeSerializer.writeByteArray, DataTypeSerializer.readByteArray, new byte[] { 0, 255 }));
            Assert.Equal(long.MinValue + 1, RoundTrip(DataTypeSerializer.writeLong, DataTypeSerializer.readLong, long.MinValue + 1));
            Assert.Equal(-1.5e-300, RoundTrip(DataTypeSerializer.writeDouble, DataTypeSerializer.readDouble, -1.5e-300));
            // NaN passes because double.Equals treats NaN as equal to itself, unlike the ==
            // operator.
            Assert.Equal(new[] { double.NaN, 2.5 }, RoundTrip(DataTypeSerializer.writeDoubleArray, DataTypeSerializer.readDoubleArray, new[] { double.NaN, 2.5 }));
            Assert.Equal(new[] { new[] { 0.25 } }, RoundTrip(DataTypeSerializer.writeDoubleMatrix, DataTypeSerializer.readDoubleMatrix, new[] { new[] { 0.25 } }));
            Assert.Equal(new[] { new[] { new[] { 1e10 } } }, RoundTrip(DataTypeSerializer.writeDouble3DArray, DataTypeSerializer.readDouble3DArray, new[] { new[] { new[] { 1e10 } } }));
            Assert.Equal(new[] { new[] { new[] { new[] { -0.5 } } } }, RoundTrip(DataTypeSerializer.writeDouble4DArray, DataTypeSerializer.readDouble4DArray, new[] { new[] { new[] { new[] { -0.5 } } } }));
            Assert.Equal(new[] { 1.5f, -3f }, RoundTrip(DataTypeSerializer.writeFloatArray, DataTypeSerializer.readFloatArray, new[] { 1.5f, -3f }));
            Assert.Equal(new[] { new[] { 0.125f } }, RoundTrip(DataTypeSerializer.writeFloatMatrix, DataTypeSerializer.readFloatMatrix, new[] { new[] { 0.125f } }));
            Assert.Equal('✓', RoundTrip(DataTypeSerializer.writeChar, DataTypeSerializer.readChar, '✓'));
            // Null strings and null arrays must come back as null, not as empty values.
            Assert.Null(RoundTrip(DataTypeSerializer.writeString, DataTypeSerializer.readString, null));
            Assert.Null(RoundTrip(DataTypeSerializer.writeIntArray, DataTypeSerializer.readIntArray, null));
        }

        [Fact]
        public void NumbersAreBigEndian()
        {
            MemoryStream stream = new MemoryStream();
            DataTypeSerializer.writeInt(stream, 0x01020304);
            DataTypeSerializer.writeString(stream, "é");
            // 0x01020304 is written most significant byte first, as 1, 2, 3, 4. "é" is one
            // character but two UTF-8 bytes, C3 A9, so its prefix is the byte count 2, written as
            // the four-byte big-endian int 0, 0, 0, 2.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0, 0, 0, 2, 0xC3, 0xA9 }, stream.ToArray());
        }
    }
}
