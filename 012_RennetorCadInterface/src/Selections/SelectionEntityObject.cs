/*
 * Holds one selected entity as persisted data (entity id bytes, context bytes, a document GUID and
 * a type code), plus runtime-only fields that tie it to a live Inventor object. GetObjectData
 * writes only the four properties. The deserialization constructor stores the SerializationInfo in
 * infoSaved without restoring them.
 */
using System;
using System.Runtime.Serialization;

namespace Rennetor.CadInterface.Selections
{
    /// <summary>
    /// Provides entity, hendling object and document data about a selected entity.
    /// </summary>
    [Serializable]
    public class SelectionEntityObject : ISerializable
    {
        public SelectionEntityObject() { }

        public SelectionEntityObject(byte[] entityId, byte[] contextData)
        {
            this.EntityId = entityId;
            this.ContextData = contextData;
        }

        /// <summary>
        /// The four properties keep their initializer defaults here, and their stored values remain
        /// only in infoSaved.
        /// </summary>
        protected SelectionEntityObject(SerializationInfo info, StreamingContext context)
        {
            this.infoSaved = info;
        }

        public byte[] EntityId
        {
            get { return m_EntityId; }
            set { m_EntityId = value; }
        }

        public byte[] ContextData
        {
            get { return m_ContextData; }
            set { m_ContextData = value; }
        }

        public string DocumentGuid
        {
            get { return m_DocumentGuid; }
            set { m_DocumentGuid = value; }
        }

        public int SelectionEntityType
        {
            get { return m_SelectionEntityType; }
            set { m_SelectionEntityType = value; }
        }

        private byte[] m_EntityId = new byte[0];
        
        private byte[] m_ContextData = new byte[0];

        private string m_DocumentGuid = "";

        private int m_SelectionEntityType = UNKNOWN;

        /// <summary>
        /// GetObjectData never writes these fields, so a deserialized object carries their initial
        /// values.
        /// </summary>
        [NonSerialized]
        public object entity = null;

		[NonSerialized]
		public int transientKey = -1;
        
        [NonSerialized]
        public bool isLoadedFromComponent = false;
        
        [NonSerialized]
        public object componentDocument = null;
        
        [NonSerialized]
		public string loadedSelectionName = "";

        /// <summary>
        /// Type codes kept in SelectionEntityType. SelectionHandler turns them into the name
        /// suffixes "vertex", "edge", "face", "body", "component" and "object", and fills in
        /// UNKNOWN from the live entity when one is present.
        /// </summary>
        public const int UNKNOWN = -1;
        public const int VERTEX = 0;
        public const int EDGE = 1;
        public const int FACE = 2;
        public const int BODY = 3;
        public const int COMPONENT = 4;
        public const int OBJECT = 5;


        internal SerializationInfo infoSaved;

        #region ISerializable Members

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("EntityId", this.EntityId);
            info.AddValue("ContextData", this.ContextData);
            info.AddValue("DocumentGuid", this.DocumentGuid);
            info.AddValue("SelectionEntityType", this.SelectionEntityType);
        }

        #endregion

    }
}
