/*
 * Wraps a Revit PushButtonData behind the link's interface. The write-only image properties
 * forward directly to the wrapped data.
 */
namespace RENNETOR.LiveLink.Revit
{
    using System.Windows.Media.Imaging;
    using Autodesk.Revit.UI;
    using RENNETOR.LiveLink.Revit.Interfaces;

    public class RevitPushButtonData : IPushButtonData
    {
        public RevitPushButtonData(PushButtonData pushButtonData)
        {
            PushButtonData = pushButtonData;
        }

        /// <summary>
        /// RevitRibbonPanel reads this to add the button to a panel.
        /// </summary>
        public PushButtonData PushButtonData { get; }

        public BitmapSource Image
        {
            set { PushButtonData.Image = value; }
        }

        public BitmapSource LargeImage
        {
            set { PushButtonData.LargeImage = value; }
        }
    }
}
