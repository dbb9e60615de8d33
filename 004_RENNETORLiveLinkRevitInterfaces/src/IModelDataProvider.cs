/*
 * Declares what a model source must supply: a WPF preview built from configuration settings and a
 * way to delete it, configurations as XML nodes or as a string-keyed map, a default configuration
 * and its id, view contents by view id, rooms, elements for given room ids, and 3D and level views
 * as string pairs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IModelDataProvider
	{
		UIElement GetPreviewContent(IConfigurationSettings configurationSettings);
		void DeletePreview();

		XElement GetConfigurationNodes();

		Dictionary<string, IConfiguration> GetConfigurations();

		XElement GetDefaultConfigurationNode();
		string GetDefaultConfigurationId();

		void SetConfigurationNodes(XDocument configurationsXml);
		IViewContents GetViewSettings(string viewId);

		List<ISpatialElementItem> GetRooms();

		/// <summary>
		/// Takes a progress presenter and localization along with the room ids, and returns element
		/// info lists grouped under string keys.
		/// </summary>
		Dictionary<string, List<IElementInfo>> GetElements(List<string> roomIds, IProgressPresenter progressPresenter, ILocalization localization);

		List<Tuple<string, string>> GetThreeDimensionalViews();
		List<Tuple<string, string>> GetLevelViews();

		IMassUtils MassUtils { get; }
	}
}
