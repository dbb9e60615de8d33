/*
 * A ribbon panel whose title can only be set and which accepts push buttons.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IRibbonPanel
	{
		string Title { set; }
		void AddItem(IPushButtonData pushButton);
	}
}
