/*
 * Encodes argument lists for API commands in the byte format of the base DataTypeSerializer and
 * decodes single returned values. Serialize takes a flat array of alternating type codes and
 * values. It writes a leading byte and the pair count, then for each pair a byte, the code, a
 * null-or-set marker and the value, using the base class writers. Deserialize reads one type code,
 * skips a marker byte and dispatches to the matching reader. Model entities can be written under
 * their own code but have no read case here.
 */
using System;
using System.IO;
using Rennetor.CommunicationUtil;

namespace VelteLix.Engine
{
    public class PrimitiveDataTypeSerializer : DataTypeSerializer
    {
        /// <summary>
        /// Type code for model entities, used next to the base class's CLASS_* codes; Serialize
        /// accepts it, while Deserialize throws "Unknown data type." for it.
        /// </summary>
        public const int PRIMITIVE_MODEL_ENTITY = 1000;
        
        /// <summary>
        /// Expects pairs of boxed Int32 type code and value, e.g. {CLASS_STRING, "a", CLASS_INT,
        /// 5}; an odd-length array throws IndexOutOfRangeException at the last pair.
        /// </summary>
        public static Byte[] Serialize(Object[] objects)
        {
            MemoryStream stream = new MemoryStream();
            
            stream.WriteByte(1);
            // This is the pair count, not the element count, so four objects give 2.
            writeInt(stream, objects.Length / 2);
            for (int i = 0; i < objects.Length; i += 2)
            {
                stream.WriteByte(1);    // 1) Class type
                writeInt(stream, (Int32)objects[i]);
                // A null value is written as the DATA_NULL marker alone, after its type code, with
                // no value bytes.
                if (objects[i + 1] == null)
                {
                    stream.WriteByte(DATA_NULL);
                }
                else
                {
                    stream.WriteByte(DATA_SET);
                    // The code picks both the cast and the writer; a value whose runtime type
                    // doesn't match its code fails with InvalidCastException.
                    switch ((Int32)objects[i])
                    {
                        case CLASS_STRING:
                            writeString(stream, (String)objects[i + 1]);
                            break;
                        case CLASS_STRING_ARRAY:
                            writeStringArray(stream, (String[])objects[i + 1]);
                            break;
                        case CLASS_STRING_MATRIX:
                            writeStringMatrix(stream, (String[][])objects[i + 1]);
                            break;
                        case CLASS_BOOLEAN:
                            // Booleans are written inline as a single DATA_TRUE or DATA_FALSE
                            // byte.
                            stream.WriteByte((Boolean)objects[i + 1] ? DATA_TRUE : DATA_FALSE);
                            break;
                        case CLASS_BOOLEAN_ARRAY:
                            writeBooleanArray(stream, (Boolean[])objects[i + 1]);
                            break;
                        case CLASS_BOOLEAN_MATRIX:
                            writeBooleanMatrix(stream, (Boolean[][])objects[i + 1]);
                            break;
                        case CLASS_INT:
                            writeInt(stream, (Int32)objects[i + 1]);
                            break;
                        case CLASS_INT_ARRAY:
                            writeIntArray(stream, (Int32[])objects[i + 1]);
                            break;
                        case CLASS_INT_MATRIX:
                            writeIntMatrix(stream, (Int32[][])objects[i + 1]);
                            break;
                        case CLASS_INT_ARRAY3D:
                            writeInt3DArray(stream, (Int32[][][])objects[i + 1]);
                            break;
                        case CLASS_INT_ARRAY4D:
                            writeInt4DArray(stream, (Int32[][][][])objects[i + 1]);
                            break;
                        case CLASS_BYTE_ARRAY:
                            writeByteArray(stream, (Byte[])objects[i + 1]);
                            break;
                        case CLASS_LONG:
                            writeLong(stream, (Int64)objects[i + 1]);
                            break;
                        case CLASS_DOUBLE:
                            writeDouble(stream, (Double)objects[i + 1]);
                            break;
                        case CLASS_DOUBLE_ARRAY:
                            writeDoubleArray(stream, (Double[])objects[i + 1]);
                            break;
                        case CLASS_DOUBLE_MATRIX:
                            writeDoubleMatrix(stream, (Double[][])objects[i + 1]);
                            break;
                        case CLASS_DOUBLE_ARRAY3D:
                            writeDouble3DArray(stream, (Double[][][])objects[i + 1]);
                            break;
                        case CLASS_DOUBLE_ARRAY4D:
                            writeDouble4DArray(stream, (Double[][][][])objects[i + 1]);
                            break;
                        case CLASS_FLOAT_ARRAY:
                            writeFloatArray(stream, (Single[])objects[i + 1]);
                            break;
                        case CLASS_FLOAT_MATRIX:
                            writeFloatMatrix(stream, (Single[][])objects[i + 1]);
                            break;
                        case CLASS_CHAR:
                            writeChar(stream, (char)objects[i + 1]);
                            break;
                        case PRIMITIVE_MODEL_ENTITY:
                            writeModelEntity(stream, (PrimitiveModelEntityImpl)objects[i + 1]);
                            break;
                        default:
                            // An unknown code aborts the whole call, so no partial byte array is
                            // returned.
                            throw new Exception("Unknown data type.");
                    }
                }
            }
            
            return stream.ToArray();
        }

        /// <summary>
        /// Decodes one value rather than a pair list: it reads the type code first, without the
        /// leading byte and count that Serialize writes.
        /// </summary>
        internal static Object Deserialize(Byte[] value)
        {
            // A lone DATA_NULL byte is a null result and is checked before any type code is read.
            if (value.Length == 1 && value[0] == DATA_NULL)
            {
                return null;
            }
            MemoryStream stream = new MemoryStream(value);
            int i = readInt(stream);
            stream.ReadByte();// Skip the data set check
            switch (i)
            {
                case CLASS_STRING:
                    return readString(stream);
                case CLASS_STRING_ARRAY:
                    return readStringArray(stream);
                case CLASS_STRING_MATRIX:
                    return readStringMatrix(stream);
                case CLASS_BOOLEAN:
                    // Any byte other than DATA_TRUE decodes as false, including the -1 that
                    // ReadByte returns at the end of the stream.
                    return stream.ReadByte() == DATA_TRUE;
                case CLASS_BOOLEAN_ARRAY:
                    return readBooleanArray(stream);
                case CLASS_BOOLEAN_MATRIX:
                    return readBooleanMatrix(stream);
                case CLASS_INT:
                    return readInt(stream);
                case CLASS_INT_ARRAY:
                    return readIntArray(stream);
                case CLASS_INT_MATRIX:
                    return readIntMatrix(stream);
                case CLASS_INT_ARRAY3D:
                    return readInt3DArray(stream);
                case CLASS_INT_ARRAY4D:
                    return readInt4DArray(stream);
                case CLASS_BYTE_ARRAY:
                    return readByteArray(stream);
                case CLASS_LONG:
                    return readLong(stream);
                case CLASS_DOUBLE:
                    return readDouble(stream);
                case CLASS_DOUBLE_ARRAY:
                    return readDoubleArray(stream);
                case CLASS_DOUBLE_MATRIX:
                    return readDoubleMatrix(stream);
                case CLASS_DOUBLE_ARRAY3D:
                    return readDouble3DArray(stream);
                case CLASS_DOUBLE_ARRAY4D:
                    return readDouble4DArray(stream);
                case CLASS_FLOAT_ARRAY:
                    return readFloatArray(stream);
                case CLASS_FLOAT_MATRIX:
                    return readFloatMatrix(stream);
                case CLASS_CHAR:
                    return readChar(stream);
                default:
                    throw new Exception("Unknown data type.");
            }
        }

        /// <summary>
        /// Writes the entity as its model ID, a DATA_SET byte, its object ID and its location
        /// array, in that order.
        /// </summary>
        private static void writeModelEntity(MemoryStream stream, PrimitiveModelEntityImpl primitiveModelEntity)
        {
            writeInt(stream, primitiveModelEntity.ModelID);
            stream.WriteByte(DATA_SET);
            writeInt(stream, primitiveModelEntity.ObjectID);
            writeIntArray(stream, primitiveModelEntity.ObjectLocation);
        }
    }
}
