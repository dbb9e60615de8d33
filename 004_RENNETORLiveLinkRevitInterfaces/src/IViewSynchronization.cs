/*
 * Settings for view synchronization: two flags and the list of selected views.
 */
using System.Collections;
using System.Collections.Generic;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IViewSynchronization
	{
		bool SynchronizeView { get; set; }
		bool CreateSelections { get; set; }
		IList<IViewInfo> SelectedView { get; set; }
	}
}
