using System.IO;
using System.Reflection;
using Inventor;

namespace Rennetor.CadInterface.Selections
{
    /// <summary>
    /// Named selections: the "Create Selection" button makes one named selection of what is
    /// selected in the document, "Clear Selections" removes them. They are kept in the document's
    /// private storage ("InvSel") and read back from there when a document's selections are first
    /// asked for.
    /// </summary>
    public class SelectionUI
    {
        public static SelectionHandler m_SelectionHandler;

        /// <summary>
        /// Set when a selection is made or cleared, until the one-window add-in has taken it.
        /// </summary>
        public static bool SelectionsChanged;

        private static readonly DocumentDictionary s_documentDictionary = new DocumentDictionary();

        private readonly Inventor.Application m_inventorApplication;
        private readonly string m_addInCLSIDString;
        private readonly object m_addin;

        public SelectionUI(Inventor.Application inventorApplication, string addInCLSIDString, object addin)
        {
            m_inventorApplication = inventorApplication;
            m_addInCLSIDString = addInCLSIDString;
            m_addin = addin;
            m_SelectionHandler = new SelectionHandler(inventorApplication);
        }

        /// <summary>
        /// Adds the selection buttons, and the small "Parameters" buttons beside them, to the
        /// link's panels of the part and the assembly ribbon.
        /// </summary>
        public void AddRennetorRibbon(ButtonDefinition partParametersButton, ButtonDefinition assemblyParametersButton,
                                      RibbonPanel partPanel, RibbonPanel assemblyPanel)
        {
            ControlDefinitions definitions = m_inventorApplication.CommandManager.ControlDefinitions;
            ButtonDefinition create = definitions.AddButtonDefinition(LocalizationHelper.Localize("Create_Selection"), "Rennetor:LiveLink:CreateSelection",
                                                                      CommandTypesEnum.kQueryOnlyCmdType, m_addInCLSIDString);
            ButtonDefinition clear = definitions.AddButtonDefinition(LocalizationHelper.Localize("Clear_Selections"), "Rennetor:LiveLink:ClearSelections",
                                                                     CommandTypesEnum.kQueryOnlyCmdType, m_addInCLSIDString);
            create.OnExecute += context => CreateSelection(m_inventorApplication.ActiveDocument);
            clear.OnExecute += context => ClearSelections(m_inventorApplication.ActiveDocument);

            foreach (RibbonPanel panel in new[] { partPanel, assemblyPanel })
            {
                panel.CommandControls.AddButton(create);
                panel.CommandControls.AddButton(clear);
            }
            partPanel.CommandControls.AddButton(partParametersButton);
            assemblyPanel.CommandControls.AddButton(assemblyParametersButton);
        }

        public static DocumentDictionary DeserializeSelections(Stream stream, string documentName)
        {
            return SerializeDeserializeSelections.GetDocumentDictionary(stream, documentName);
        }

        /// <summary>
        /// The named selections of the document (by its document name), read from the document
        /// and bound to its entities the first time; null when it has none.
        /// </summary>
        public static DocumentDictionary GetSelections(Document document)
        {
            string documentName = Utils.GetDocumentName(document);
            if (!s_documentDictionary.ContainsKey(documentName))
            {
                DocumentDictionary loaded = Utils.RetrieveDocumentDictionaryFromFile(document);
                if (loaded == null || !loaded.ContainsKey(documentName))
                {
                    return null;
                }
                Utils.GetSelectionObjectFromReferenceKey(loaded[documentName], document.ReferenceKeyManager);
                s_documentDictionary[documentName] = loaded[documentName];
            }
            return s_documentDictionary;
        }

        /// <summary>
        /// One named selection of everything in the select set, named after its first entity,
        /// then saved in the document.
        /// </summary>
        private void CreateSelection(Document document)
        {
            if (document == null || document.SelectSet.Count == 0)
            {
                return;
            }
            GetSelections(document);
            string documentName = Utils.GetDocumentName(document);
            string selectionName = Utils.InitializeSelectionName(documentName, document.SelectSet[1], s_documentDictionary, m_inventorApplication);
            foreach (object entity in document.SelectSet)
            {
                byte[] contextData;
                string documentGuid;
                byte[] key = Utils.GetSelectionObjectReferenceKey(entity, document.ReferenceKeyManager, out contextData, out documentGuid);
                ObjectTypeEnum type = (ObjectTypeEnum)entity.GetType().InvokeMember("Type", BindingFlags.GetProperty, null, entity, null);
                s_documentDictionary.Add(documentName, selectionName, new SelectionEntityObject(key, contextData)
                {
                    entity = entity,
                    DocumentGuid = documentGuid,
                    SelectionEntityType = Utils.GetEntityType(type, entity)
                });
            }
            SaveSelections(document);
        }

        private static void SaveSelections(Document document)
        {
            string documentName = Utils.GetDocumentName(document);
            MemoryStream stream = new MemoryStream();
            SerializeDeserializeSelections.SaveDocumentDictionary(stream, s_documentDictionary, documentName, document);
            m_SelectionHandler.SaveSelectionsToInventorFile(document, stream, s_documentDictionary[documentName]);
            document.Dirty = true;
            SelectionsChanged = true;
        }

        private void ClearSelections(Document document)
        {
            if (document == null)
            {
                return;
            }
            m_SelectionHandler.ClearSelectionsInInventorFile(document);
            s_documentDictionary.Remove(Utils.GetDocumentName(document));
            document.Dirty = true;
            SelectionsChanged = true;
        }
    }
}
