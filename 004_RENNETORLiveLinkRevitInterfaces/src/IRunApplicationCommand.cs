/*
 * Marker interface with no members, so implementers need to provide nothing.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
    public interface IRunApplicationCommand
    {
    }
}
