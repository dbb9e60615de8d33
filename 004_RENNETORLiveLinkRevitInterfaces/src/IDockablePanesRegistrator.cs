/*
 * Contract for registering the add-in's dockable panes, given a logger for reporting.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
    public interface IDockablePanesRegistrator
    {
        void RegisterDockablePanes(ILogger logger);
    }
}
