// Stand-in for AutoCAD's associative framework (a plain replacement, not AutoCAD): persistent
// sub-entity ids, their protocol extension, and the associative network with its variables.
using System;
using System.Linq;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class CompoundObjectId
    {
        public CompoundObjectId(ObjectId id, Database database) { Id = id; }
        public ObjectId Id { get; }
    }

    /// <summary>The identity of a face, edge or vertex that outlives the renumbering of its entity.</summary>
    public class AssocPersSubentityId : RXObject
    {
        private SubentityType type;
        private long key;

        internal AssocPersSubentityId(SubentityType type, long key) { this.type = type; this.key = key; }

        public void DwgOutFields(DwgFiler filer)
        {
            filer.WriteInt32((int)type);
            filer.WriteInt64(key);
        }

        public static void CreateObjectAndDwgInFields(Database database, DwgFiler filer, ref AssocPersSubentityId id)
        {
            var type = (SubentityType)filer.ReadInt32();
            id = new AssocPersSubentityId(type, filer.ReadInt64());
        }

        public int TransientSubentCount(Entity entity) { return GetTransientSubentIds(entity).Length; }

        public SubentityId[] GetTransientSubentIds(Entity entity)
        {
            return entity.Subentities.Where(s => s.Type == type && s.Key == key)
                         .Select(s => new SubentityId(type, new IntPtr(s.Index))).ToArray();
        }
    }

    public class AssocPersSubentityIdPE : RXObject
    {
        internal static readonly AssocPersSubentityIdPE Instance = new AssocPersSubentityIdPE();

        public SubentityId[] GetAllSubentities(Entity entity, SubentityType type)
        {
            return entity.Subentities.Where(s => s.Type == type).Select(s => new SubentityId(type, new IntPtr(s.Index))).ToArray();
        }

        public AssocPersSubentityId CreateNewPersSubent(Entity entity, CompoundObjectId compoundId, SubentityId subentityId)
        {
            return new AssocPersSubentityId(subentityId.Type, entity.Find(subentityId).Key);
        }
    }

    [Serializable]
    public class AssocAction : DBObject { }

    /// <summary>A named value of the drawing (a parameter).</summary>
    [Serializable]
    public class AssocVariable : AssocAction
    {
        public string Name { get; set; }
        public double Value { get; set; }
    }

    /// <summary>The actions of a space, kept in its extension dictionary under a key.</summary>
    [Serializable]
    public class AssocNetwork : AssocAction
    {
        private readonly ObjectIdCollection actions = new ObjectIdCollection();

        public ObjectIdCollection GetActions { get { return actions; } }

        /// <summary>
        /// alsoSetAsDatabaseOwner is ignored here; in AutoCAD it makes the network the owner of the
        /// action.
        /// </summary>
        public void AddAction(ObjectId actionId, bool alsoSetAsDatabaseOwner) { actions.Add(actionId); }

        /// <summary>
        /// addToTopLevelNetwork is ignored in this stub, whereas AutoCAD then adds a newly made
        /// network to the database's top-level network.
        /// </summary>
        public static ObjectId GetInstanceFromObject(ObjectId owner, bool createIfDoesNotExist, bool addToTopLevelNetwork, string dictionaryKey)
        {
            DBObject obj = owner.Object;
            if (obj.ExtensionDictionary.IsNull && !createIfDoesNotExist)
                return ObjectId.Null;
            DBDictionary dictionary = obj.CreateDictionary();
            if (dictionary.Contains(dictionaryKey))
                return dictionary.GetAt(dictionaryKey);
            return createIfDoesNotExist ? dictionary.SetAt(dictionaryKey, new AssocNetwork()) : ObjectId.Null;
        }
    }
}
