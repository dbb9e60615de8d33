/*
 * Checks the byte layout that PrimitiveDataTypeSerializer.Serialize builds from a flat array of
 * alternating type codes and values, and reads it back with the DataTypeSerializer readers. The
 * stream holds a header, then for each pair a marker byte, the type code, and either a DATA_SET
 * byte with the value or a DATA_NULL byte.
 */
using System;
using System.IO;
using System.Reflection;
using Rennetor.CommunicationUtil;
using VelteLix;
using VelteLix.Engine;
using Xunit;

namespace Tests.VelteLix
{
    public class PrimitiveDataTypeSerializerTests
    {
        [Fact]
        public void AModelEntityIsWrittenByItsIdsBesideOtherArguments()
        {
            // The entity's constructor is not public, so it is built through reflection with
            // NonPublic binding; its three arguments show up in the stream below.
            var entity = (PrimitiveModelEntityImpl)Activator.CreateInstance(typeof(PrimitiveModelEntityImpl),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { 7, 42, new[] { 3, 1 } }, null);
            var stream = new MemoryStream(PrimitiveDataTypeSerializer.Serialize(new object[] {
                PrimitiveDataTypeSerializer.PRIMITIVE_MODEL_ENTITY, entity,
                DataTypeSerializer.CLASS_STRING, "geom1",
                DataTypeSerializer.CLASS_INT, null }));

            // The header is byte 1 followed by the argument count, 3, one for each type-value
            // pair.
            Assert.Equal(1, stream.ReadByte());
            Assert.Equal(3, DataTypeSerializer.readInt(stream));
            Assert.Equal(1, stream.ReadByte());
            Assert.Equal(PrimitiveDataTypeSerializer.PRIMITIVE_MODEL_ENTITY, DataTypeSerializer.readInt(stream));
            Assert.Equal(DataTypeSerializer.DATA_SET, stream.ReadByte());
            // A model entity is written as its two ids, each behind its own DATA_SET byte, then
            // the int array with no marker of its own.
            Assert.Equal(7, DataTypeSerializer.readInt(stream));
            Assert.Equal(DataTypeSerializer.DATA_SET, stream.ReadByte());
            Assert.Equal(42, DataTypeSerializer.readInt(stream));
            Assert.Equal(new[] { 3, 1 }, DataTypeSerializer.readIntArray(stream));

            Assert.Equal(1, stream.ReadByte());
            Assert.Equal(DataTypeSerializer.CLASS_STRING, DataTypeSerializer.readInt(stream));
            Assert.Equal(DataTypeSerializer.DATA_SET, stream.ReadByte());
            Assert.Equal("geom1", DataTypeSerializer.readString(stream));

            Assert.Equal(1, stream.ReadByte());
            Assert.Equal(DataTypeSerializer.CLASS_INT, DataTypeSerializer.readInt(stream));
            // A null value writes only DATA_NULL with no payload, and the stream must end right
            // there.
            Assert.Equal(DataTypeSerializer.DATA_NULL, stream.ReadByte());
            Assert.Equal(stream.Length, stream.Position);
        }
    }
}
