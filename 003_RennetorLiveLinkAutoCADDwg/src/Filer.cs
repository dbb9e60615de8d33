/*
 * Keeps every value written through it in memory, one list per value type, and hands the values
 * back on reads in the order they were written within each type. Each Read method takes the item
 * at its own counter and then advances it, so reading a type more times than it was written throws
 * ArgumentOutOfRangeException from the list indexer. ResetReadPointers rewinds every counter for
 * another pass over the same data, while writes keep appending. Status, filer type and position
 * are fixed values and Seek does nothing, so only the counters track progress.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System.Collections.Generic;

namespace Rennetor.LiveLink.AutoCAD.Dwg
{
    /// <summary>
    /// Subclassing DwgFiler lets it be passed wherever AutoCAD expects a filer, such as
    /// DBObject.DwgOut and DwgIn.
    /// </summary>
    public class Filer : DwgFiler
    {
        /// <summary>
        /// Each counter is the index of the next stored value of its type to read, and so also how
        /// many have been read; the counters are public and can be set directly.
        /// </summary>
        public int numOfReadBoolean = 0;
        public int numOfReadInt16 = 0;
        public int numOfReadInt32 = 0;
        public int numOfReadInt64 = 0;
        public int numOfReadByte = 0;
        public int numOfReadBytes = 0;
        public int numOfReadDouble = 0;
        public int numOfReadHandle = 0;
        public int numOfReadHardOwnershipId = 0;
        public int numOfReadHardPointerId = 0;
        public int numOfReadPoint2d = 0;
        public int numOfReadPoint3d = 0;
        public int numOfReadScale3d = 0;
        public int numOfReadSoftOwnershipId = 0;
        public int numOfReadSoftPointerId = 0;
        public int numOfReadString = 0;
        public int numOfReadUInt16 = 0;
        public int numOfReadUInt32 = 0;
        public int numOfReadUInt64 = 0;
        public int numOfReadVector2d = 0;
        public int numOfReadVector3d = 0;
        public int numOfReadBinaryChunk = 0;
        public int numOfReadAddress = 0;

        /// <summary>
        /// Only the counters return to zero; the stored lists are kept, so after three WriteInt32
        /// calls and a reset, ReadInt32 returns the first value again, and later writes append
        /// behind the old ones.
        /// </summary>
        public void ResetReadPointers()
        {
            numOfReadBoolean = 0;
            numOfReadInt16 = 0;
            numOfReadInt32 = 0;
            numOfReadInt64 = 0;
            numOfReadByte = 0;
            numOfReadBytes = 0;
            numOfReadDouble = 0;
            numOfReadHandle = 0;
            numOfReadHardOwnershipId = 0;
            numOfReadHardPointerId = 0;
            numOfReadPoint2d = 0;
            numOfReadPoint3d = 0;
            numOfReadScale3d = 0;
            numOfReadSoftOwnershipId = 0;
            numOfReadSoftPointerId = 0;
            numOfReadString = 0;
            numOfReadUInt16 = 0;
            numOfReadUInt32 = 0;
            numOfReadUInt64 = 0;
            numOfReadVector2d = 0;
            numOfReadVector3d = 0;
            numOfReadBinaryChunk = 0;
            numOfReadAddress = 0;
        }

        
        /// <summary>
        /// Always reports the zero value of ErrorStatus and discards assignments, so a status set
        /// by filing code is not kept.
        /// </summary>
        public override ErrorStatus FilerStatus
        {   get { return new ErrorStatus(); }
            set { }
        }

        public override FilerType FilerType
        {
            // Returns the zero value of the FilerType enum on every call.
            get { return new FilerType(); }
        }

        public override long Position
        {
            // Position stays 0 whatever has been written or read.
            get { return 0L; }
        }

        /// <summary>
        /// Order is kept per list only: after WriteInt32(5), WriteDouble(2.0), WriteInt32(7),
        /// ReadInt32 returns 5 then 7 however ReadDouble calls are interleaved, but a ReadInt32
        /// where a double was written takes the next int instead.
        /// </summary>
        private List<bool> _WriteBoolean = new List<bool>();
        private List<Int16> _WriteInt16 = new List<Int16>();
        private List<Int32> _WriteInt32 = new List<Int32>();
        private List<Int64> _WriteInt64 = new List<Int64>();
        private List<byte> _WriteByte = new List<byte>();
        private List<byte[]> _WriteBytes = new List<byte[]>();
        private List<double> _WriteDouble = new List<double>();
        private List<Handle> _WriteHandle = new List<Handle>();
        private List<ObjectId> _WriteHardOwnershipId = new List<ObjectId>();
        private List<ObjectId> _WriteHardPointerId = new List<ObjectId>();
        private List<Point2d> _WritePoint2d = new List<Point2d>();
        private List<Point3d> _WritePoint3d = new List<Point3d>();
        private List<Scale3d> _WriteScale3d = new List<Scale3d>();
        private List<ObjectId> _WriteSoftOwnershipId = new List<ObjectId>();
        private List<ObjectId> _WriteSoftPointerId = new List<ObjectId>();
        private List<string> _WriteString = new List<string>();
        private List<UInt16> _WriteUInt16 = new List<UInt16>();
        private List<UInt32> _WriteUInt32 = new List<UInt32>();
        private List<UInt64> _WriteUInt64 = new List<UInt64>();
        private List<Vector2d> _WriteVector2d = new List<Vector2d>();
        private List<Vector3d> _WriteVector3d = new List<Vector3d>();
        private List<byte[]> _WriteBinaryChunk = new List<byte[]>();
        private List<IntPtr> _WriteAddress = new List<IntPtr>();

        public override IntPtr ReadAddress()
        {
            // Fetching before incrementing means an out-of-range read throws without moving the
            // counter; every Read method follows this pattern.
            var addr = _WriteAddress[numOfReadAddress];
            numOfReadAddress++;
            return addr;
        }

        public override byte[] ReadBinaryChunk()
        {
            // The stored array itself is returned, not a copy, so a change made by the reader
            // shows up on a later pass.
            var chunk = _WriteBinaryChunk[numOfReadBinaryChunk];
            numOfReadBinaryChunk++;
            return chunk;
        }

        public override bool ReadBoolean()
        {
            var boolean = _WriteBoolean[numOfReadBoolean];
            numOfReadBoolean++;
            return boolean;
        }

        public override byte ReadByte()
        {
            var b = _WriteByte[numOfReadByte];
            numOfReadByte++;
            return b;
        }

        /// <summary>
        /// Fills the passed array with the next bytes stored by WriteBytes.
        /// </summary>
        public override void ReadBytes(byte[] value)
        {
            // CopyTo writes from index 0 and throws ArgumentException when the target is shorter
            // than the stored array, while a longer target keeps its trailing bytes; the counter
            // moves only after a successful copy.
            _WriteBytes[numOfReadBytes].CopyTo(value, 0);
            numOfReadBytes++;
        }

        public override double ReadDouble()
        {
            var d = _WriteDouble[numOfReadDouble];
            numOfReadDouble++;
            return d;
        }

        public override Handle ReadHandle()
        {
            var h = _WriteHandle[numOfReadHandle];
            numOfReadHandle++;
            return h;
        }

        public override ObjectId ReadHardOwnershipId()
        {
            // Object ids come back exactly as written; no id translation between databases happens
            // here.
            var ownsID = _WriteHardOwnershipId[numOfReadHardOwnershipId];
            numOfReadHardOwnershipId++;
            return ownsID;
        }

        public override ObjectId ReadHardPointerId()
        {
            var pointerId = _WriteHardPointerId[numOfReadHardPointerId];
            numOfReadHardPointerId++;
            return pointerId;
        }

        public override short ReadInt16()
        {
            // Signed and unsigned integers of the same width use separate lists, so a value from
            // WriteUInt16 cannot be read back through ReadInt16.
            var s = _WriteInt16[numOfReadInt16];
            numOfReadInt16++;
            return s;
        }

        public override int ReadInt32()
        {
            var i = _WriteInt32[numOfReadInt32];
            numOfReadInt32++;
            return i;
        }

        public override long ReadInt64()
        {
            var l = _WriteInt64[numOfReadInt64];
            numOfReadInt64++;
            return l;
        }

        public override Point2d ReadPoint2d()
        {
            var point2d = _WritePoint2d[numOfReadPoint2d];
            numOfReadPoint2d++;
            return point2d;
        }

        public override Point3d ReadPoint3d()
        {
            var point3d = _WritePoint3d[numOfReadPoint3d];
            numOfReadPoint3d++;
            return point3d;
        }

        public override Scale3d ReadScale3d()
        {
            // Scales, points and vectors each have their own list, so a Point3d that was written
            // cannot be read as a Vector3d.
            var scale3d = _WriteScale3d[numOfReadScale3d];
            numOfReadScale3d++;
            return scale3d;
        }

        public override ObjectId ReadSoftOwnershipId()
        {
            var softOwnerId = _WriteSoftOwnershipId[numOfReadSoftOwnershipId];
            numOfReadSoftOwnershipId++;
            return softOwnerId;
        }

        public override ObjectId ReadSoftPointerId()
        {
            var pointerId = _WriteSoftPointerId[numOfReadSoftPointerId];
            numOfReadSoftPointerId++;
            return pointerId;
        }

        public override string ReadString()
        {
            // A null string that was written is stored and returned as null.
            var s = _WriteString[numOfReadString];
            numOfReadString++;
            return s;
        }

        public override UInt16 ReadUInt16()
        {
            var uint16 = _WriteUInt16[numOfReadUInt16];
            numOfReadUInt16++;
            return uint16;
        }

        public override UInt32 ReadUInt32()
        {
            var uint32 = _WriteUInt32[numOfReadUInt32];
            numOfReadUInt32++;
            return uint32;
        }

        public override UInt64 ReadUInt64()
        {
            var uint64 = _WriteUInt64[numOfReadUInt64];
            numOfReadUInt64++;
            return uint64;
        }

        public override Vector2d ReadVector2d()
        {
            var vector2d = _WriteVector2d[numOfReadVector2d];
            numOfReadVector2d++;
            return vector2d;
        }

        public override Vector3d ReadVector3d()
        {
            var vector3d = _WriteVector3d[numOfReadVector3d];
            numOfReadVector3d++;
            return vector3d;
        }

        public override void ResetFilerStatus()
        {
            // There is nothing to reset, since FilerStatus keeps no state.
            return;
        }

        public override void Seek(long offset, int method)
        {
            // Seek is ignored: reads follow the per-type counters, not an offset.
            return;
        }

        public override void WriteAddress(IntPtr value)
        {
            // Every Write appends to its own list without bound; nothing is ever removed.
            _WriteAddress.Add(value);
        }

        public override void WriteBinaryChunk(byte[] chunk)
        {
            _WriteBinaryChunk.Add(chunk);
        }

        public override void WriteBoolean(bool value)
        {
            _WriteBoolean.Add(value);
        }

        public override void WriteByte(byte value)
        {
            _WriteByte.Add(value);
        }

        public override void WriteBytes(byte[] value)
        {
            // The caller's array is stored by reference, so changing it after the call changes
            // what ReadBytes later copies out.
            _WriteBytes.Add(value);
        }

        public override void WriteDouble(double value)
        {
            _WriteDouble.Add(value);
        }

        public override void WriteHandle(Handle handle)
        {
            _WriteHandle.Add(handle);
        }

        public override void WriteHardOwnershipId(ObjectId value)
        {
            // Hard ownership, hard pointer, soft ownership and soft pointer ids each have their
            // own list, so a read must use the same kind as the write.
            _WriteHardOwnershipId.Add(value);
        }

        public override void WriteHardPointerId(ObjectId value)
        {
            _WriteHardPointerId.Add(value);
        }

        public override void WriteInt16(short value)
        {
            _WriteInt16.Add(value);
        }

        public override void WriteInt32(int value)
        {
            _WriteInt32.Add(value);
        }

        public override void WriteInt64(long value)
        {
            _WriteInt64.Add(value);
        }

        public override void WritePoint2d(Point2d value)
        {
            _WritePoint2d.Add(value);
        }

        public override void WritePoint3d(Point3d value)
        {
            _WritePoint3d.Add(value);
        }

        public override void WriteScale3d(Scale3d value)
        {
            _WriteScale3d.Add(value);
        }

        public override void WriteSoftOwnershipId(ObjectId value)
        {
            _WriteSoftOwnershipId.Add(value);
        }

        public override void WriteSoftPointerId(ObjectId value)
        {
            _WriteSoftPointerId.Add(value);
        }

        public override void WriteString(string value)
        {
            _WriteString.Add(value);
        }

        public override void WriteUInt16(UInt16 value)
        {
            _WriteUInt16.Add(value);
        }

        public override void WriteUInt32(UInt32 value)
        {
            _WriteUInt32.Add(value);
        }

        public override void WriteUInt64(UInt64 value)
        {
            _WriteUInt64.Add(value);
        }

        public override void WriteVector2d(Vector2d value)
        {
            _WriteVector2d.Add(value);
        }

        public override void WriteVector3d(Vector3d value)
        {
            _WriteVector3d.Add(value);
        }

        public override FullDwgVersion DwgVersion
        {
            get
            {
                // Defers to DwgFiler's own version, as no version is stored here.
                return base.DwgVersion;
            }
        }
    }
}
