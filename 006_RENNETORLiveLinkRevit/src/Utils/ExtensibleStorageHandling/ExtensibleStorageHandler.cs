/*
 * Keeps the Configurations element of the association XML as a string on an extensible storage
 * entity of the document's project information, together with the Version constant, and reads it
 * back. Every access goes through one schema, which is looked up by its GUID or built on first
 * use. Loading skips any entry whose stored version exceeds Version, so settings written by a
 * newer link are left as they are. Store and clear go through Change, which wraps the write in a
 * transaction of its own only when asked.
 */
namespace RENNETOR.LiveLink.Revit.Utils.ExtensibleStorageHandling
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using LiveLinkForRevitUtils.AssocHandling;

    /// <summary>
    /// Keeps the synchronization configurations in the document, on its project information:
    /// the Configurations XML and the version of the link that stored them. With
    /// startTransaction, a change runs in a transaction of its own; else in the caller's.
    /// </summary>
    public static class ExtensibleStorageHandler
    {
        /// <summary>
        /// Written with each store and compared with the stored value on read. For example, a
        /// stored 2 against a Version of 1 counts as a future version and is not loaded.
        /// </summary>
        public const int Version = 1;

        private static readonly Guid SchemaGuid = new Guid("5B4A3F2E-8C61-4D7B-9E0A-2F6C1D8E4A93");

        public static void StoreSynchronizationSettings(Document document, bool startTransaction)
        {
            // With no association XML, or no Configurations element in it, nothing is written and
            // any stored entity stays as it was.
            var configurations = AssocHandler.XMLAssocInformation?.Descendants(Configuration.StringForConfigurations).FirstOrDefault();
            if (configurations == null)
            {
                return;
            }

            Change(document, startTransaction, "Store synchronization settings", () =>
            {
                // SetEntity replaces the whole entity for this schema, so both fields are written
                // together each time.
                var entity = new Entity(GetSchema());
                entity.Set("Configurations", configurations.ToString());
                entity.Set("Version", Version);
                document.ProjectInformation.SetEntity(entity);
            });
        }

        public static void ClearSynchronizationSettings(Document document, bool startTransaction)
        {
            Change(document, startTransaction, "Clear synchronization settings", () => document.ProjectInformation.DeleteEntity(GetSchema()));
        }

        /// <summary>Whether the stored configurations come from a newer version of the link.</summary>
        public static bool DocumentContainsFutureVersionConfigurations(Document document, bool startTransaction)
        {
            var entity = document.ProjectInformation.GetEntity(GetSchema());
            return entity.IsValid() && entity.Get<int>("Version") > Version;
        }

        /// <summary>The stored Configurations XML; null when the document holds none or a newer version's.</summary>
        public static XElement LoadSynchronizationSettings(Document document)
        {
            var entity = document.ProjectInformation.GetEntity(GetSchema());
            return entity.IsValid() && entity.Get<int>("Version") <= Version ? XElement.Parse(entity.Get<string>("Configurations")) : null;
        }

        public static bool DocumentContainsConfigurations(Document document, bool startTransaction)
        {
            return document.ProjectInformation.GetEntity(GetSchema()).IsValid();
        }

        private static Schema GetSchema()
        {
            // Schema.Lookup finds a schema already registered in the session, so the builder below
            // runs only when none is registered yet.
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null)
            {
                return schema;
            }

            var builder = new SchemaBuilder(SchemaGuid).SetSchemaName("RennetorLiveLinkSynchronizationSettings");
            builder.AddSimpleField("Configurations", typeof(string));
            builder.AddSimpleField("Version", typeof(int));
            return builder.Finish();
        }

        private static void Change(Document document, bool startTransaction, string name, Action change)
        {
            // Without startTransaction the caller must already have a transaction open, since
            // Revit rejects document changes outside one.
            if (!startTransaction)
            {
                change();
                return;
            }

            using (var transaction = new Transaction(document, name))
            {
                transaction.Start();
                // If change throws, Commit is skipped and disposing the started transaction rolls
                // it back.
                change();
                transaction.Commit();
            }
        }
    }
}
