/*
 * Writes and reads a document's selections as binary-formatted DocumentDictionary streams. Saving
 * writes the selections stored under one document name and leaves out those flagged as loaded from
 * a component. Loading deserializes with a CustomFormatter binder, then builds a fresh
 * DocumentDictionary by reading the nested SerializationInfo of the result field by field. Every
 * stored selection set is filed under the currently active document's name. Loading swallows
 * exceptions, so a bad stream gives an empty or partly filled dictionary instead of an error.
 */
#region

using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

#endregion

namespace Rennetor.CadInterface.Selections
{
    // This class provides implementation required for seializing and deserializing the selection data
    internal class SerializeDeserializeSelections
    {
        /// <summary>
        ///     Gets the documentDictionary from stream by deserializing
        /// </summary>
        /// <param name="stream">Memory stream containing the serialized data</param>
        /// <param name="currentActiveDocumentName">Name of the currently active document</param>
        /// <returns>Return DocumentDictionary object containing the deserialized data</returns>
        public static DocumentDictionary GetDocumentDictionary(Stream stream, string currentActiveDocumentName)
        {
            DocumentDictionary documentDictionary = null;

            // The cast runs outside the try, so a stream that is not a MemoryStream throws to the
            // caller. The using also disposes the caller's stream once reading ends.
            using (MemoryStream memoryStream = (MemoryStream)stream)
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                // Provide the binder
                binaryFormatter.Binder = new CustomFormatter();

                DocumentDictionary objectsFromFile = new DocumentDictionary();
                // This empty dictionary is what the caller receives if deserializing or rebuilding
                // throws, so the result is never null.
                documentDictionary = new DocumentDictionary();
                try
                {
                    // Rewinds so that a stream that was just written or partly read is
                    // deserialized from its start.
                    memoryStream.Position = 0;

                    objectsFromFile = (DocumentDictionary)binaryFormatter.Deserialize(memoryStream);

                    // The deserialized object's contents are not returned directly. Its infoSaved
                    // data is re-read field by field to build a new dictionary keyed by the active
                    // document.
                    documentDictionary = AddDeserializedDataToDocumentDictionary(objectsFromFile.infoSaved, currentActiveDocumentName);
                }
                catch (Exception exception) { }
            }
            return documentDictionary;
        }

        /// <summary>
        ///     SerializeDeSerialize Selections to the file.
        /// </summary>
        /// <param name="stream">The stream where selections are to be serialized</param>
        /// <param name="documentDictionary">The DocumentDictionary object containing all selections</param>
        /// <param name="oldDocumentName">Old Document name for this dictionary, if any</param>
        /// <param name="document">The document for which selections are to be serialized</param>
        public static void SaveDocumentDictionary(Stream stream, DocumentDictionary documentDictionary, string oldDocumentName, Inventor.Document document)
        {
            var objectsToFile = new DocumentDictionary();

            // documentDictionary must already hold an entry for oldDocumentName, because the
            // indexer is used with no existence check.
            foreach (var projectSelectionObject in documentDictionary[oldDocumentName].Keys)
            {
                foreach (SelectionEntityObject selectionEntityObject in documentDictionary[oldDocumentName][projectSelectionObject])
                {
                    // Selections flagged as loaded from a component are left out of the stream.
                    // Only the rest are written, under oldDocumentName.
                    if (!selectionEntityObject.isLoadedFromComponent)
                        objectsToFile.Add(oldDocumentName, projectSelectionObject, selectionEntityObject);
                }
            }
            // Serialization writes at the stream's current position, and GetDocumentDictionary
            // rewinds to zero before reading.
            var binaryFormatter = new BinaryFormatter();

            //Write the data
            binaryFormatter.Serialize(stream, objectsToFile);

            objectsToFile = new DocumentDictionary();
            objectsToFile.Add(oldDocumentName, documentDictionary[oldDocumentName]);
        }

        /// <summary>
        ///     Add Selections from SerializationInfo to the list
        /// </summary>
        /// <param name="serializationInfo">Serialization Info to add the selections from</param>
        private static DocumentDictionary AddDeserializedDataToDocumentDictionary(SerializationInfo serializationInfo, string currentActiveDocumentName)
        {
            string oldDocumentName="";
            DocumentDictionary documentDictionary =  new DocumentDictionary();
            try
            {
                // DocumentCount is the number of stored document entries, read as Item0, Item1 and
                // so on. If the field is missing, the call throws, the exception is caught below,
                // and an empty dictionary is returned.
                int selectionsCount = serializationInfo.GetInt32("DocumentCount");
                if (selectionsCount != 0)
                {
                    for (int ictx = 0; ictx < selectionsCount; ictx++)
                    {
                        // Each entry is added under currentActiveDocumentName whatever name it was
                        // saved with, so all stored sets attach to the open document.
                        var selectionsDictionary = getSelectionsDictionaryList(serializationInfo, ictx, out oldDocumentName);
                        if (selectionsDictionary != null)
                            documentDictionary.Add(currentActiveDocumentName, selectionsDictionary);
                    }
                }
            }
            catch (Exception exception) { }

            // If a later entry fails part-way through the loop, the entries already added are
            // still returned.
            return documentDictionary;
        }

        private static SelectionsDictionary getSelectionsDictionaryList(SerializationInfo serializationInfo, int ictx, out string documentName)
        {
            SelectionsDictionary valuesDictionary = new SelectionsDictionary();
            // For ictx = 2 the entry is read from the field "Item2". It is a key/value pair whose
            // "key" holds the document name and whose "value" holds the selection set.
            SelectionsDictionary deserializedKeyValueSDictionary = (SelectionsDictionary)serializationInfo.GetValue(string.Format("Item{0}", ictx), typeof(SelectionsDictionary));
            SerializationInfo keyInfo = deserializedKeyValueSDictionary.infoSaved;
            documentName = keyInfo.GetString("key");
            SelectionsDictionary deserializedValueDictionary = (SelectionsDictionary)keyInfo.GetValue("value", typeof(SelectionsDictionary));
            SerializationInfo valueInfo = deserializedValueDictionary.infoSaved;

            // The set's flags, its DocumentName and its SelectionsCount are read before the loop.
            // The first three are applied to the rebuilt dictionary only after all selections are
            // added.
            bool generateMaterialSelections = valueInfo.GetBoolean("GenerateMaterialSelections");
            bool SaveSelectionListInInvFile = valueInfo.GetBoolean("SaveSelectionListInInvFile");
            string documentName2 = valueInfo.GetString("DocumentName");
            int selectionCount = valueInfo.GetInt32("SelectionsCount");
            for (int imd = 0; imd < selectionCount; imd++)
            {
                // Each ItemN inside the set is again a key/value pair: a string key, and a value
                // whose "_items" array holds that key's selections.
                SelectionEntityObject selectionEntityDictionary = (SelectionEntityObject)valueInfo.GetValue(string.Format("Item{0}", imd), typeof(SelectionEntityObject));
                SerializationInfo selectionKeyInfo = selectionEntityDictionary.infoSaved;
                string key = (string)selectionKeyInfo.GetValue("key", typeof(string));
                SelectionEntityObject valuesSelectionEntityObject = (SelectionEntityObject)selectionKeyInfo.GetValue("value", typeof(SelectionEntityObject));
                SerializationInfo valueSelectionEntityObjectKeyInfo = valuesSelectionEntityObject.infoSaved;
                SelectionEntityObject[] selections = (SelectionEntityObject[])valueSelectionEntityObjectKeyInfo.GetValue("_items", typeof(SelectionEntityObject[]));
                foreach (SelectionEntityObject selection in selections)
                {
                    // The array can contain null slots, which are skipped so that only real
                    // selections are added.
                    if (selection != null)
                    {
                        SerializationInfo selectionSaveInfo = selection.infoSaved;
                        byte[] entityId = (byte[])selectionSaveInfo.GetValue("EntityId", typeof(byte[]));
                        byte[] contextData = (byte[])selectionSaveInfo.GetValue("ContextData", typeof(byte[]));
                        string documentGuid = (string)selectionSaveInfo.GetValue("DocumentGuid", typeof(string));
                        int selectionEntityType = (int)selectionSaveInfo.GetValue("SelectionEntityType", typeof(int));
                        // Only these four fields are restored. Any other member of
                        // SelectionEntityObject, such as isLoadedFromComponent, keeps whatever the
                        // parameterless constructor gives it.
                        valuesDictionary.Add(key, new SelectionEntityObject { EntityId = entityId, ContextData = contextData, DocumentGuid = documentGuid, SelectionEntityType = selectionEntityType });
                    }
                }
            }

            valuesDictionary.GenerateMaterialSelections = generateMaterialSelections;
            valuesDictionary.SaveSelectionListInInvFile = SaveSelectionListInInvFile;
            valuesDictionary.DocumentName = documentName2;

            return valuesDictionary;
        }
    }
}
