using RENNETOR.LiveLink.Revit.Interfaces;
using RENNETOR.LiveLink.Revit.UI.Properties;
using RENNETOR.LiveLink.Utils;

namespace RENNETOR.LiveLink.Revit.UI
{
    /// <summary>
    /// Shows the "Synchronization Settings" dialog on the document of the external command. On
    /// OK, the configurations are stored in the document, or cleared from it, as the dialog's
    /// save setting says. Configurations stored by a newer version of the link are not touched.
    /// </summary>
    public class SynchronizationWindowCommand
    {
        private readonly IShowSynchronizationWindowExternalCommand externalCommand;

        public SynchronizationWindowCommand(IShowSynchronizationWindowExternalCommand externalCommand)
        {
            this.externalCommand = externalCommand;
        }

        public CommandResult Execute()
        {
            var localization = Localization.Current;
            if (externalCommand.DocumentContainsFutureVersionConfigurations())
            {
                localization.Logger.Log("The document holds synchronization settings of a newer version");
                return CommandResult.Failed;
            }

            bool save = externalCommand.DocumentSaveSettingsAdded()
                ? externalCommand.GetDocumentSaveValue()
                : externalCommand.DocumentContainsConfigurations() || Settings.Default.SaveSynchronizationSettings;
            var handling = new ModelCommandsHandling(externalCommand.CreateModelDataProviderImplementer(), localization, externalCommand.CreateViewUtils());
            handling.DisplayConfigurations(save);
            if (handling.configurationsDialogResult != true)
            {
                return CommandResult.Cancelled;
            }

            externalCommand.SetDocumentSaveSettings(handling.SaveSettings);
            externalCommand.UpdateExtensibleStorage(handling.SaveSettings);
            return CommandResult.Succeeded;
        }
    }
}
