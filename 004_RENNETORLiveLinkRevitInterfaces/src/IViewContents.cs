/*
 * Lists rooms and visible elements as strings, and levels and visible category ids as ints, plus a
 * settable MassIsVisible flag.
 */
using System.Collections.Generic;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IViewContents
	{
		List<string> Rooms { get; }
		List<string> VisibleElements { get; }
		bool MassIsVisible { get; set; }
		List<int> Levels { get; }
		List<int> CategoryIdsVisible { get; }
	}
}
