/*
 * Name and unique id of a view, both settable.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IViewInfo
	{
		string Name { get; set; }
		string UniqueId { get; set; }
	}
}
