/*
 * Savepoint geometry entity that exposes its selections and views, each as a whole list or by tag.
 */
using System;

namespace VelteLix
{
	public interface SavePointGeom: ModelEntity
	{

		/// <summary>
		/// @since 4.2
		/// </summary>
		SavePointSelectionList selection();

		/// <summary>
		/// @since 4.2
		/// </summary>
		SavePointSelection selection(String tag);

		SavePointViewList view();

		SavePointView view(String tag);
	}
}
