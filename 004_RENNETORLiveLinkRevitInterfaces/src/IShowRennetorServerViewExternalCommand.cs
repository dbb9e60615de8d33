/*
 * A single-method contract for a command that shows a server view.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IShowRennetorServerViewExternalCommand
	{
		void ShowRennetorServerView();
	}
}
