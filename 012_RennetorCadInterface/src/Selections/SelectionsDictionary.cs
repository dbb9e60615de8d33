using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Rennetor.CadInterface.Selections
{
    /// <summary>
    /// The named selections of one document: selection name to its entities, with the document's
    /// selection settings. Serialized as SerializeDeserializeSelections reads it back.
    /// </summary>
    [Serializable()]
    public class SelectionsDictionary : Dictionary<string, List<SelectionEntityObject>>, ISerializable
    {
        public SerializationInfo infoSaved;

        public bool GenerateMaterialSelections { get; set; }

        public bool SaveSelectionListInInvFile { get; set; }

        public string DocumentName { get; set; }

        public SelectionsDictionary()
        {
            GenerateMaterialSelections = true;
            SaveSelectionListInInvFile = true;
            DocumentName = "";
        }

        public SelectionsDictionary(string selectionName, object selectionEntity) : this()
        {
            Add(selectionName, selectionEntity);
        }

        public SelectionsDictionary(string selectionName, SelectionEntityObject selectionEntityObject) : this()
        {
            Add(selectionName, selectionEntityObject);
        }

        /// <summary>
        /// Like DocumentDictionary, the info is kept for SerializeDeserializeSelections to read.
        /// </summary>
        protected SelectionsDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.infoSaved = info;
        }

        public override void OnDeserialization(object sender)
        {
        }

        /// <summary>
        /// Writes the settings, SelectionsCount, then one pair per selection as Item0, Item1 ...
        /// </summary>
        public override void GetObjectData(SerializationInfo si, StreamingContext ctxt)
        {
            si.AddValue("GenerateMaterialSelections", GenerateMaterialSelections);
            si.AddValue("SaveSelectionListInInvFile", SaveSelectionListInInvFile);
            si.AddValue("DocumentName", DocumentName);
            si.AddValue("SelectionsCount", this.Count);

            int i = 0;
            foreach (KeyValuePair<string, List<SelectionEntityObject>> kvp in this)
            {
                si.AddValue(string.Format("Item{0}", i), kvp, typeof(KeyValuePair<string, List<SelectionEntityObject>>));
                i++;
            }
        }

        /// <summary>
        /// Adds an entity held by the host (its key is made when the selection is saved).
        /// </summary>
        public void Add(string selectionName, object selectionEntity)
        {
            Add(selectionName, new SelectionEntityObject { entity = selectionEntity });
        }

        public void Add(string selectionName, SelectionEntityObject selectionEntityObject)
        {
            if (!ContainsKey(selectionName))
            {
                base.Add(selectionName, new List<SelectionEntityObject>());
            }
            base[selectionName].Add(selectionEntityObject);
        }

        /// <summary>
        /// A selection name without entities.
        /// </summary>
        public void Add(string selectionName)
        {
            if (!ContainsKey(selectionName))
            {
                base.Add(selectionName, new List<SelectionEntityObject>());
            }
        }

        /// <summary>
        /// Removes the entity (or the entry holding it) from the selection; the name stays.
        /// </summary>
        public void Remove(string selectionName, object selectionEntity)
        {
            if (!ContainsKey(selectionName))
            {
                return;
            }
            List<SelectionEntityObject> entities = base[selectionName];
            SelectionEntityObject entry = selectionEntity as SelectionEntityObject ?? entities.Find(e => Equals(e.entity, selectionEntity));
            if (entry != null)
            {
                entities.Remove(entry);
            }
        }
    }
}
