/*
 * Plain settable room data: level id and name, room name, unique id, number, and selected and
 * enabled flags.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IRoomInfo
	{
		int LevelId { get; set; }
		string LevelName { get; set; }
		string Name { get; set; }
		string UniqueId { get; set; }
		int RoomNumber { get; set; }
		bool Selected { get; set; }
		bool Enabled { get; set; }
	}
}
