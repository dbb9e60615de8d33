using System.Windows;

namespace IxteTia.Controls
{
    public partial class NWidgetToWpf
    {
        /// <summary>
        /// Keeps the background image of a container control (the image and its two placing
        /// modes), so that a later colour change can lay the image again over the new colour.
        /// </summary>
        public static class BgImageInfoHolder
        {
            public class BgImageInfo
            {
                public string bgImage;
                public string horMode;
                public string verMode;
            }

            private static readonly DependencyProperty BgImageInfoProperty =
                DependencyProperty.RegisterAttached("BgImageInfo", typeof(BgImageInfo), typeof(BgImageInfoHolder));

            /// <summary>
            /// A null image clears what was kept.
            /// </summary>
            public static void SetBgImageInfo(FrameworkElement control, string bgImage, string horMode, string verMode)
            {
                if (bgImage == null)
                {
                    control.ClearValue(BgImageInfoProperty);
                }
                else
                {
                    control.SetValue(BgImageInfoProperty, new BgImageInfo { bgImage = bgImage, horMode = horMode, verMode = verMode });
                }
            }

            public static BgImageInfo GetBgImageInfo(FrameworkElement control)
            {
                return (BgImageInfo)control.GetValue(BgImageInfoProperty);
            }
        }
    }
}
