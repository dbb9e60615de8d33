/*
 * The outcome a UI command reports: success, user cancellation or failure.
 */
namespace RENNETOR.LiveLink.Revit.UI
{
    public enum CommandResult
    {
        Succeeded,
        Cancelled,
        Failed,
    }
}
