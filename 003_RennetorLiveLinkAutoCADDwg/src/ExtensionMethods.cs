/*
 * Wraps AutoCAD database work in transactions and gives typed access to block table records, the
 * associative network and model-space objects. UsingLockedDocumentTransaction runs the callback
 * synchronously through Active.SyncContext while holding a lock on the active document, commits on
 * success and aborts on an AutoCAD runtime exception. The block table, model space and network
 * helpers, and ForEach, all build on it. Objects and id sequences handed to a callback belong to
 * that transaction, so they must be used before the callback returns. The rest are small helpers
 * for ids, write access and extension dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Rennetor.LiveLink.AutoCAD.Dwg
{
    public static class ExtensionMethods
    {
        public static void UsingLockedDocumentTransaction(this Database database, Action<Transaction> action)
        {
            // Send blocks until the delegate has run on the context's thread, so the method
            // returns only after the commit or abort.
            var context = Active.SyncContext;
            try {
                context.Send(o => {
                    // The lock is taken on Active.ActiveDocument, not on the document that owns
                    // the passed database.
                    using (Autodesk.AutoCAD.ApplicationServices.DocumentLock l = Active.ActiveDocument.LockDocument()) {
                        Transaction transaction = null;
                        try {
                            try {
                                transaction = database.TransactionManager.StartTransaction();
                                action.Invoke(transaction);
                                transaction.Commit();
                            }
                            catch (Autodesk.AutoCAD.Runtime.Exception) {
                                // An AutoCAD runtime exception from the action or the commit rolls
                                // back its changes and is swallowed, so the caller cannot tell
                                // this failure from success.
                                transaction.Abort();
                            }
                        }
                        finally {
                            if (transaction != null)
                                transaction.Dispose();
                        }
                    }
               }, null);
            }
            catch(System.Exception) {
                // As in UsingTransaction, only AutoCAD runtime exceptions end in the abort above;
                // any other failure reaches the caller.
                throw;
            }
        }

        /// <summary>
        /// Same commit-or-abort pattern without the document lock or thread marshalling, so it runs
        /// on the caller's thread; any exception other than an AutoCAD runtime exception reaches
        /// the caller.
        /// </summary>
        public static void UsingTransaction(this Database database, Action<Transaction> action)
        {
            Transaction transaction = null;
            try
            {
                try
                {
                    transaction = database.TransactionManager.StartTransaction();
                    action.Invoke(transaction);
                    transaction.Commit();
                }
                catch (Autodesk.AutoCAD.Runtime.Exception)
                {
                    // Here too the runtime exception ends after the abort and is not rethrown.
                    transaction.Abort();
                }
            }
            finally
            {
                if (transaction != null)
                    transaction.Dispose();
            }
        }
        
        public static void UsingBlockTable(this Database database, string tableName, Action<Transaction, IEnumerable<ObjectId>> action)
        {
            database.UsingLockedDocumentTransaction(transaction => {
                var blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                var blockTableRecord = transaction.GetObject(blockTable[tableName], OpenMode.ForRead) as BlockTableRecord;
                // Cast is lazy: the ids are read from the record only as the action enumerates
                // them, so the sequence is usable only inside the action, before the commit.
                action.Invoke(transaction, blockTableRecord.Cast<ObjectId>());
            });
        }

        public static void UsingBlockTableWrite(this Database database, string tableName, Action<Transaction, BlockTableRecord> action)
        {
            database.UsingLockedDocumentTransaction(transaction => {
                var blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                // The record is opened for write so the action can change it; its changes are
                // committed when the action returns without an AutoCAD runtime exception.
                var blockTableRecord = transaction.GetObject(blockTable[tableName], OpenMode.ForWrite) as BlockTableRecord;
                action.Invoke(transaction, blockTableRecord);
            });
        }

        public static void UsingModelSpaceWrite(this Database database, Action<Transaction, BlockTableRecord> action)
        {
            database.UsingBlockTableWrite(BlockTableRecord.ModelSpace, action);
        }

        public static void UsingAssociativeNetwork(this Database database, Action<Transaction, IEnumerable<ObjectId>> action)
        {
            database.UsingLockedDocumentTransaction(transaction => {
                ObjectId id = database.GetAssocNetworkId();
                // The network is opened for read, without erased objects, and disposed once the
                // action returns; its action ids are passed lazily.
                using (AssocNetwork network = transaction.GetObject(id, OpenMode.ForRead, false) as AssocNetwork) {
                    action.Invoke(transaction, network.GetActions.Cast<ObjectId>());
                }
            });
        }

        public static ObjectId GetAssocNetworkId(this Database database)
        {
            // Looks up the network stored under the ACAD_ASSOCNETWORK key for the current space,
            // which need not be model space.
            return AssocNetwork.GetInstanceFromObject(database.CurrentSpaceId, false, true, "ACAD_ASSOCNETWORK");
        }

        public static void UsingModelSpace(this Database database, Action<Transaction, IEnumerable<ObjectId>> action)
        {
            database.UsingBlockTable(BlockTableRecord.ModelSpace, action);
        }

        public static bool HasAssociativeNetwork(this Database database)
        {
            return database.GetAssocNetworkId() != ObjectId.Null;
        }

        public static void ForEach<T>(this Database database, Action<T> action)
            where T : DBObject
        {
            database.UsingModelSpace((transaction, ids) =>
            {
                // The transaction and mode arguments select the OfType below rather than LINQ's,
                // so ids of other classes are never opened.
                var dbObjects = ids.OfType<T>(transaction, OpenMode.ForRead);
                foreach (T entity in dbObjects)
                    action.Invoke(entity);
            });
        }

        public static IEnumerable<ObjectId> GetAll<T>(this IEnumerable<T> enumerable, Transaction transaction, OpenMode openMode = OpenMode.ForRead) where T : DBObject
        {
            var rxClass = RXObject.GetClass(typeof(T));
            // Keeps ids whose class is T's RXClass or derives from it, so with T = Curve, lines,
            // arcs and polylines all pass.
            return enumerable.Select(dbObject => dbObject.Id).Where(objectId => objectId.ObjectClass.IsDerivedFrom(rxClass));
        }

        public static T ForWrite<T>(this T entity) where T : DBObject
        {
            // UpgradeOpen is skipped when the object is already write-enabled; the same object is
            // returned so calls can chain.
            if (!entity.IsWriteEnabled)
                entity.UpgradeOpen();
            return entity;
        }

        public static bool HasExtensionDictionary<T>(this T entity) where T : DBObject
        {
            return entity.ExtensionDictionary != ObjectId.Null;
        }

        public static ObjectId GetExtensionDictionaryId<T>(this T entity) where T : DBObject
        {
            if (!entity.HasExtensionDictionary())
            {
                // Creating the dictionary needs write access, so the object is upgraded first;
                // later calls find the dictionary and only return its id.
                entity.ForWrite();
                entity.CreateExtensionDictionary();
            }
            return entity.ExtensionDictionary;
        }

        public static IEnumerable<T> OfType<T>(this IEnumerable<ObjectId> enumerable, Transaction transaction, OpenMode openMode) where T : DBObject
        {
            var rxClass = RXObject.GetClass(typeof(T));
            // Objects are opened only when the sequence is enumerated, so it must be consumed
            // while the transaction is still open.
            return enumerable.Cast<ObjectId>().Where(objectId => objectId.ObjectClass.IsDerivedFrom(rxClass)).Select(objectId => transaction.GetObject(objectId, openMode) as T);
        }
    }
}
