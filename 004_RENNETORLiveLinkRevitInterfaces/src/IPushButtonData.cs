/*
 * Exposes write-only small and large bitmap images for a push button.
 */
using System.Windows.Media.Imaging;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
	public interface IPushButtonData
	{
		BitmapSource Image { set; }
		BitmapSource LargeImage { set; }
	}
}
