/*
 * Wraps host application queries and ribbon setup: product, version and language lookups, mapping
 * a host language to a matching language, and creating ribbon tabs, panels, push buttons and a
 * dockable panes registrator.
 */
using System.Collections.Generic;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IRevitApiProvider
	{
		string GetRevitProduct();
		string GetCurrentRevitLanguage();
		IEnumerable<string> GetAvailableRevitLanguages();
		string GetMatchingRennetorLanguage(string currentRevitLanguage);
		string GetAddInName();
		string GetRevitVersion();
		string GetRevitProductVersionName();
		void CreateRibbonTab(string ribbonName);
		IRibbonPanel CreateRibbonPanel(string ribbonName1, string ribbonName2);

		/// <summary>
		/// The availabilityClass argument defaults to an empty string when callers leave it out.
		/// </summary>
		IPushButtonData CreatePushButton(string name, string text, string assemblyName, string className,
		                                 string availabilityClass = "");

		IDockablePanesRegistrator CreateDockablePanesRegistrator();
	}
}
