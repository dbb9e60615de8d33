using System;

namespace VelteLix
{
	/// <summary>
	/// A high-level object for plots.
	/// </summary>
	public interface ResultFeature: ResultBaseFeature, ViewBase, ViewFeature
	{
		/// <summary>
		/// Create a new plot
		/// </summary>
		/// <param name="tag"> the tag to create </param>
		/// <param name="type"> the plot type </param>
		/// <returns> the new plot </returns>
		ResultFeature create(String tag, String type);
		/// <summary>
		/// Access all Result features
		/// </summary>
		/// <returns> the Plot feature list </returns>
		ResultFeatureList feature();
		/// <summary>
		/// Get a Plot Feature object based on a string specifying a name. 
		/// </summary>
		/// <param name="tag"> the entity name </param>
		/// <returns> the feature </returns>
		ResultFeature feature(String tag);
		/// <summary>
		/// Gets the axis units.
		/// </summary>
		/// <returns> array of length two with axis units </returns>
		String[] getAxisUnits();
		/// <summary>
		/// All render-data getters take a renderIndex, from 0 to below getRenderGroups(), and most
		/// also take a groupIndex, from 0 to below getGroups(renderIndex).
		/// </summary>
		int[][] getBoundaryElements(int renderIndex, int groupIndex);
		/// <summary>
		/// Plot data is float, not double. dataType must be one of getDataTypes(renderIndex).
		/// </summary>
		float[] getData(int renderIndex, int groupIndex, String dataType);
		float[] getDataMinMax(int renderIndex, int groupIndex, String dataType);
		String[] getDataTypes(int renderIndex);
		int[][] getElements(int renderIndex, int groupIndex);
		int getGroups(int renderIndex);
		float[][] getNormals(int renderIndex, int groupIndex);
		/// <summary>
		/// Only relevant when isPlotGroup() is false, returning the group that owns this feature.
		/// </summary>
		ResultFeature getPlotGroup();
		int getRenderGroups();
		int getSDim();
		int[] getVertexElements(int renderIndex, int groupIndex);
		float[][] getVertices(int renderIndex, int groupIndex);
		Boolean isPlotGroup();
		/// <summary>
		/// Preapares a view for this feature, i.e. checks wether there already is
		/// a view and what views RENNETOR has available. Creates the correct view.
		/// 
		/// when it already exists a matching feature
		/// when no features are available
		/// </summary>
		ViewFeature prepareView(Boolean create);
		/// <summary>
		/// Run the plot.
		/// </summary>
		void run();
		/// <summary>
		///  Sets a selection.
		/// </summary>
		/// <param name="name"> Name of the selection. </param>
		/// <returns> The selection feature. </returns>
		LocalSelection selection(String name);
	}
}
