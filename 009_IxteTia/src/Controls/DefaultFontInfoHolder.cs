using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxteTia.TextRenderer;

namespace IxteTia.Controls
{
    /// <summary>
    /// Keeps the font a control had before the server changed it, so that "systemfont" or a size
    /// of 0 can bring it back.
    /// </summary>
    public static class DefaultFontInfoHolder
    {
        public class DefaultFontInfo
        {
            public DefaultFontInfo(FontFamily fontFamily, double fontSize, CsFont csFont)
            {
                FontFamily = fontFamily;
                FontSize = fontSize;
                CsFont = csFont;
            }

            public FontFamily FontFamily { get; private set; }

            public double FontSize { get; private set; }

            /// <summary>
            /// The font as the text renderer names it (for equation labels).
            /// </summary>
            public CsFont CsFont { get; private set; }
        }

        private static readonly DependencyProperty DefaultFontInfoProperty =
            DependencyProperty.RegisterAttached("DefaultFontInfo", typeof(DefaultFontInfo), typeof(DefaultFontInfoHolder));

        /// <summary>
        /// The control's font as it was the first time this was asked.
        /// </summary>
        public static DefaultFontInfo GetDefaultFontInfo(FrameworkElement control)
        {
            DefaultFontInfo info = (DefaultFontInfo)control.GetValue(DefaultFontInfoProperty);
            if (info == null)
            {
                FontFamily family = SystemFonts.MessageFontFamily;
                double size = SystemFonts.MessageFontSize;
                if (control is Control)
                {
                    family = ((Control)control).FontFamily;
                    size = ((Control)control).FontSize;
                }
                else if (control is TextBlock)
                {
                    family = ((TextBlock)control).FontFamily;
                    size = ((TextBlock)control).FontSize;
                }
                CsFont csFont = control is EquationLabel && ((EquationLabel)control).Font != null
                    ? ((EquationLabel)control).Font
                    : new CsFont(family.Source, (int)System.Math.Round(size * 72.0 / 96.0), CsFont.NORMAL);
                info = new DefaultFontInfo(family, size, csFont);
                control.SetValue(DefaultFontInfoProperty, info);
            }
            return info;
        }
    }
}
