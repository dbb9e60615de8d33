/*
 * Read-only identity and level data for a spatial element; only Level can be set, and ToString is
 * part of the contract.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface ISpatialElementItem
	{
		string Name { get; }
		string UniqueId { get; }
		int ElementId { get; }
		int Level { get; set; }
		string LevelName { get; }
		string LevelUniqueId { get; }
		string ToString();
	}
}
