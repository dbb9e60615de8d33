// Stand-in for AutoCAD's drawing database (a plain replacement, not AutoCAD): objects by id and
// handle, symbol tables, dictionaries and transactions. SaveAs writes the whole drawing to the
// file it is given (a .NET serialisation, no DWG), and DocumentCollection.Open reads it back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }
    public enum DwgVersion { Current = 0 }
    public enum UnitsValue { Undefined = 0, Inches = 1, Feet = 2, Miles = 3, Millimeters = 4, Centimeters = 5, Meters = 6, Kilometers = 7 }

    [Serializable]
    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() { return Value.ToString("X"); }
    }

    /// <summary>The id of an object of a database: here the object itself.</summary>
    [Serializable]
    public struct ObjectId
    {
        internal readonly DBObject Object;
        internal ObjectId(DBObject obj) { Object = obj; }

        public static ObjectId Null { get { return new ObjectId(); } }
        public bool IsNull { get { return Object == null; } }
        public RXClass ObjectClass { get { return Object == null ? null : RXObject.GetClass(Object.GetType()); } }
        public Handle Handle { get { return Object.Handle; } }

        public static bool operator ==(ObjectId a, ObjectId b) { return ReferenceEquals(a.Object, b.Object); }
        public static bool operator !=(ObjectId a, ObjectId b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is ObjectId && this == (ObjectId)obj; }
        public override int GetHashCode() { return Object == null ? 0 : Object.GetHashCode(); }
        public override string ToString() { return Object == null ? "(0)" : "(" + Object.Handle + ")"; }
    }

    [Serializable]
    public class ObjectIdCollection : IEnumerable
    {
        private readonly List<ObjectId> ids = new List<ObjectId>();
        public int Count { get { return ids.Count; } }
        public void Add(ObjectId id) { ids.Add(id); }
        public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class DBObjectCollection : IEnumerable
    {
        private readonly List<DBObject> objects = new List<DBObject>();
        public int Count { get { return objects.Count; } }
        public void Add(DBObject obj) { objects.Add(obj); }
        public IEnumerator GetEnumerator() { return objects.GetEnumerator(); }
    }

    [Serializable]
    public class Database : IDisposable
    {
        private long nextHandle = 1;
        private readonly List<DBObject> objects = new List<DBObject>();
        [NonSerialized] private TransactionManager transactionManager;

        /// <summary>
        /// Both flags are ignored in this stub, unlike AutoCAD, where buildDefaultDrawing false
        /// gives an empty database to read a file into; this one always builds a block table
        /// holding only model space, a layer table holding layer 0, and three materials.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            BlockTableId = AddDBObject(new BlockTable());
            LayerTableId = AddDBObject(new LayerTable());
            MaterialDictionaryId = AddDBObject(new DBDictionary());
            var materials = (DBDictionary)MaterialDictionaryId.Object;
            foreach (string name in new[] { "ByLayer", "ByBlock", "Global" })
                materials.SetAt(name, new Material { Name = name });
            ((BlockTable)BlockTableId.Object).Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            ((LayerTable)LayerTableId.Object).Add(new LayerTableRecord { Name = "0", MaterialId = materials.GetAt("Global") });
            Filename = "";
        }

        public string Filename { get; internal set; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId MaterialDictionaryId { get; }
        public ObjectId CurrentSpaceId { get { return ((BlockTable)BlockTableId.Object)[BlockTableRecord.ModelSpace]; } }
        public UnitsValue Insunits { get; set; }

        public TransactionManager TransactionManager
        {
            get { return transactionManager ?? (transactionManager = new TransactionManager()); }
        }

        /// <summary>Adds an object to the database and gives it its handle.</summary>
        public ObjectId AddDBObject(DBObject obj)
        {
            if (obj.Database == null)
            {
                obj.Database = this;
                obj.Handle = new Handle(nextHandle++);
                objects.Add(obj);
            }
            return obj.Id;
        }

        internal IEnumerable<DBObject> Objects { get { return objects; } }

        internal ObjectId ByLayerMaterialId { get { return ((DBDictionary)MaterialDictionaryId.Object).GetAt("ByLayer"); } }

        /// <summary>Writes the drawing to the file; the database keeps its own file name.</summary>
        public void SaveAs(string fileName, DwgVersion version)
        {
            using (var stream = File.Create(fileName))
                new BinaryFormatter().Serialize(stream, this);
        }

        /// <summary>A new database holding the whole drawing with the same handles, and no file name.</summary>
        public Database Wblock()
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Position = 0;
                var copy = (Database)formatter.Deserialize(stream);
                copy.Filename = "";
                return copy;
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike AutoCAD, where it releases the database.
        /// </summary>
        public void Dispose() { }

        internal static Database Read(string fileName)
        {
            if (!File.Exists(fileName))
                throw new Runtime.Exception(ErrorStatus.FileNotFound);
            using (var stream = File.OpenRead(fileName))
            {
                var database = (Database)new BinaryFormatter().Deserialize(stream);
                database.Filename = fileName;
                return database;
            }
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() { return new Transaction(); }
    }

    /// <summary>
    /// Opens objects and ends their opening when it ends; an object opened for write or upgraded
    /// stays write-enabled until the transaction that first opened it ends. Abort does not roll
    /// back changes.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly List<DBObject> opened = new List<DBObject>();

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return GetObject(id, mode, false);
        }

        /// <summary>
        /// The openErased flag is ignored in this stub, and objects cannot be erased here, so no
        /// call fails for an erased object as it can in AutoCAD.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            if (id.IsNull)
                throw new Runtime.Exception(ErrorStatus.NullObjectId);
            DBObject obj = id.Object;
            if (obj.OpenedBy == null)
            {
                obj.OpenedBy = this;
                opened.Add(obj);
            }
            if (mode == OpenMode.ForWrite)
                obj.WriteEnabled = true;
            return obj;
        }

        public void Commit() { End(); }
        public void Abort() { End(); }
        public void Dispose() { End(); }

        private void End()
        {
            foreach (DBObject obj in opened)
            {
                obj.OpenedBy = null;
                obj.WriteEnabled = false;
            }
            opened.Clear();
        }
    }

    [Serializable]
    public abstract class DBObject : RXObject
    {
        [NonSerialized] internal Transaction OpenedBy;
        [NonSerialized] internal bool WriteEnabled;

        public Database Database { get; internal set; }
        public Handle Handle { get; internal set; }
        public ObjectId Id { get { return Database == null ? ObjectId.Null : new ObjectId(this); } }
        public ObjectId OwnerId { get; internal set; }
        public ObjectId ExtensionDictionary { get; private set; }
        public bool IsWriteEnabled { get { return WriteEnabled; } }

        public void UpgradeOpen()
        {
            if (OpenedBy == null)
                throw new Runtime.Exception(ErrorStatus.NotOpenForWrite);
            WriteEnabled = true;
        }

        public void CreateExtensionDictionary()
        {
            CheckWrite();
            CreateDictionary();
        }

        internal DBDictionary CreateDictionary()
        {
            if (ExtensionDictionary.IsNull)
                ExtensionDictionary = Database.AddDBObject(new DBDictionary { OwnerId = Id });
            return (DBDictionary)ExtensionDictionary.Object;
        }

        internal void CheckWrite()
        {
            if (!WriteEnabled)
                throw new Runtime.Exception(ErrorStatus.NotOpenForWrite);
        }

        /// <summary>The protocol extension of the class asked for, when this object has it.</summary>
        public IntPtr QueryX(RXClass protocolClass)
        {
            var entity = this as Entity;
            if (protocolClass.Type == typeof(AssocPersSubentityIdPE) && entity != null && entity.Subentities.Count > 0)
                return AssocPersSubentityIdPE.Instance.Pointer;
            return IntPtr.Zero;
        }
    }

    [Serializable]
    public class DBDictionary : DBObject
    {
        private readonly Dictionary<string, ObjectId> entries = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public ObjectId SetAt(string key, DBObject value)
        {
            Database.AddDBObject(value);
            value.OwnerId = Id;
            entries[key] = value.Id;
            return value.Id;
        }

        public ObjectId GetAt(string key)
        {
            ObjectId id;
            if (!entries.TryGetValue(key, out id))
                throw new Runtime.Exception(ErrorStatus.KeyNotFound);
            return id;
        }

        public bool Contains(string key) { return entries.ContainsKey(key); }
    }

    [Serializable]
    public class Material : DBObject
    {
        public string Name { get; set; }
    }

    [Serializable]
    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    [Serializable]
    public abstract class SymbolTable : DBObject, IEnumerable
    {
        private readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public ObjectId this[string name]
        {
            get
            {
                ObjectId id;
                if (!records.TryGetValue(name, out id))
                    throw new Runtime.Exception(ErrorStatus.KeyNotFound);
                return id;
            }
        }

        public bool Has(string name) { return records.ContainsKey(name); }

        public ObjectId Add(SymbolTableRecord record)
        {
            Database.AddDBObject(record);
            record.OwnerId = Id;
            // A duplicate name throws the dictionary's ArgumentException in this stub, not an
            // AutoCAD runtime exception.
            records.Add(record.Name, record.Id);
            return record.Id;
        }

        public IEnumerator GetEnumerator() { return records.Values.GetEnumerator(); }
    }

    [Serializable]
    public class BlockTable : SymbolTable { }

    [Serializable]
    public class LayerTable : SymbolTable { }

    [Serializable]
    public class LayerTableRecord : SymbolTableRecord
    {
        public bool IsLocked { get; set; }
        public bool IsOff { get; set; }
        public bool IsHidden { get; set; }
        public ObjectId MaterialId { get; set; }
    }

    [Serializable]
    public class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";

        private readonly List<ObjectId> entities = new List<ObjectId>();

        public ObjectId AppendEntity(Entity entity)
        {
            Database.AddDBObject(entity);
            entity.OwnerId = Id;
            if (entity.MaterialId.IsNull)
                entity.MaterialId = Database.ByLayerMaterialId;
            entities.Add(entity.Id);
            return entity.Id;
        }

        /// <summary>
        /// Both flags are ignored in this stub: only references that name this record directly are
        /// returned, never references through nested blocks, whatever directOnly says.
        /// </summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            var ids = new ObjectIdCollection();
            foreach (var reference in Database.Objects.OfType<BlockReference>().Where(r => r.BlockTableRecord == Id))
                ids.Add(reference.Id);
            return ids;
        }

        public IEnumerator GetEnumerator() { return entities.GetEnumerator(); }
    }
}
