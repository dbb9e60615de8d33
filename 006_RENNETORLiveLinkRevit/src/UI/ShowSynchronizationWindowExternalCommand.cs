/*
 * Revit command that opens the synchronization settings window inside one transaction and serves
 * as the window's link to the active document. It creates model data providers and view utilities,
 * reads and writes configurations in extensible storage, and remembers for each document whether
 * the user chose to save settings. That choice lives in a static dictionary keyed by Document and
 * shared by all instances; the first constructor call creates it.
 */
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using RENNETOR.LiveLink.Revit.Interfaces;
using Autodesk.Revit.DB;
using LiveLinkForRevitUtils.AssocHandling;
using LiveLinkForRevitUtils;

namespace RENNETOR.LiveLink.Revit.UI
{
    using RENNETOR.LiveLink.Revit.Utils.ExtensibleStorageHandling;

    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class ShowSynchronizationWindowExternalCommand : CommandBase, IShowSynchronizationWindowExternalCommand
    {
        public ShowSynchronizationWindowExternalCommand()
        {
            if (userSetSaveSettings == null)
                userSetSaveSettings = new Dictionary<Document, bool>();
        }

        /// <summary>
        /// The transaction is committed whatever result the window returns, so its changes are kept
        /// even on cancel. Tracked BIM changes are cleared after the commit.
        /// </summary>
        public override CommandResult CommandOnExecute()
        {
            CommandResult result = CommandResult.Cancelled;
            using (Transaction trans = new Transaction(document, "ShowSynchronizationSettingsWindowTransaction"))
            {
                trans.Start();
                var cmd = new SynchronizationWindowCommand(this);
                result = cmd.Execute();
                trans.Commit();
            }
            AssocHandler.BIMChangeHandler.ClearTrackedChanges();
            return result;
        }

        public IModelDataProvider CreateModelDataProviderImplementer()
        {
            return new IModelDataProviderImplementer(document);
        }

        public static Dictionary<Document, bool> userSetSaveSettings;

        public void SetDocumentSaveSettings(bool saveValue)
        {
            if (!userSetSaveSettings.ContainsKey(document))
                userSetSaveSettings.Add(document, saveValue);
            else
                userSetSaveSettings[document] = saveValue;
        }

        /// <summary>
        /// Throws KeyNotFoundException when no value was set for this document; check
        /// DocumentSaveSettingsAdded first.
        /// </summary>
        public bool GetDocumentSaveValue()
        {
            return userSetSaveSettings[document];
        }

        public bool DocumentSaveSettingsAdded()
        {
            return userSetSaveSettings.ContainsKey(document);
        }

        /// <summary>
        /// true stores the current synchronization settings in the document, false clears them.
        /// </summary>
        public void UpdateExtensibleStorage(bool save)
        {
            if (save)
            {
                ExtensibleStorageHandler.StoreSynchronizationSettings(document, false);
            }
            else
            {
                ExtensibleStorageHandler.ClearSynchronizationSettings(document, false);
            }
        }

        public bool DocumentContainsFutureVersionConfigurations()
        {
            return ExtensibleStorageHandler.DocumentContainsFutureVersionConfigurations(document, false);
        }

        public bool DocumentContainsConfigurations()
        {
            return ExtensibleStorageHandler.DocumentContainsConfigurations(document, false);
        }

        public IViewUtils CreateViewUtils()
        {
            return new ViewUtils();
        }
    }
}
