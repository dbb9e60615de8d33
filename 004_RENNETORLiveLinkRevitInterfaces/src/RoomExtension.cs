/*
 * Two room extension modes; ExtendToWalls is fixed at 0, so ExtendToWallCenterLine gets 1.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public enum RoomExtension
	{
		ExtendToWalls = 0,
		ExtendToWallCenterLine
	}
}
