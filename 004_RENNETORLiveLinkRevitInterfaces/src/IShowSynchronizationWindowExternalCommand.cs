/*
 * Command contract for the synchronization window: it creates the model data provider and view
 * utilities, reads and writes a document save setting, updates extensible storage, and reports
 * whether the document holds configurations, including future-version ones.
 */
using System.Windows;


namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IShowSynchronizationWindowExternalCommand
	{
		IModelDataProvider CreateModelDataProviderImplementer();

		void SetDocumentSaveSettings(bool saveValue);
		bool GetDocumentSaveValue();
		bool DocumentSaveSettingsAdded();

		void UpdateExtensibleStorage(bool save);

		bool DocumentContainsFutureVersionConfigurations();
		bool DocumentContainsConfigurations();
		IViewUtils CreateViewUtils();
	}
}
