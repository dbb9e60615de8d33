/*
 * Renders a TeX string to a bitmap through the native text renderer and shows it as an Image. When
 * rendering fails or yields nothing, it shows a TextBlock with the raw text instead. Each of the
 * three setters re-renders at once, so setting the equation, font and colour one after another
 * renders up to three times.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxteTia.TextRenderer;

namespace IxteTia.Controls
{
    /// <summary>
    /// A label showing an equation (TeX) drawn by the text renderer in the label's font and
    /// colour; an equation that does not parse shows as its plain text.
    /// </summary>
    public class EquationLabel : ContentControl
    {
        private readonly Image image = new Image();
        private readonly TextBlock fallback = new TextBlock();
        private string equation;
        private CsFont font;
        private Color color = Colors.Black;

        public EquationLabel()
        {
            // Stretch.None keeps the bitmap at its pixel size instead of scaling it to the label.
            image.Stretch = Stretch.None;
            Focusable = false;
        }

        public string Equation
        {
            get { return equation; }
            set
            {
                equation = value;
                Render();
            }
        }

        public CsFont Font
        {
            get { return font; }
            set
            {
                font = value;
                Render();
            }
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                Render();
            }
        }

        private void Render()
        {
            if (string.IsNullOrEmpty(equation))
            {
                Content = null;
                return;
            }
            BitmapSource bitmap = null;
            // Any exception from the renderer is logged and handled like a failed render, so the
            // label shows the plain text instead.
            try
            {
                bitmap = RenderEquation();
            }
            catch (Exception e)
            {
                Rennetor.Logging.Logger.Log("Could not render equation: " + e.Message);
            }
            if (bitmap != null)
            {
                image.Source = bitmap;
                Content = image;
            }
            else
            {
                fallback.Text = equation;
                fallback.Foreground = new SolidColorBrush(color);
                Content = fallback;
            }
        }

        private BitmapSource RenderEquation()
        {
            CsTextRenderer renderer = new CsTextRenderer(font, true);
            // A false return from SetText and a zero or negative size both yield null, which
            // Render turns into the fallback text.
            if (!renderer.SetText(cstextrenderer.MTR_Encoding.MTR_ENC_TEX, equation))
            {
                return null;
            }
            int w = renderer.GetWidth();
            int h = renderer.GetHeight();
            if (w <= 0 || h <= 0)
            {
                return null;
            }
            PixelFormat format = PixelFormats.Pbgra32;
            // Bytes per row, rounded up to whole bytes: Pbgra32 has 32 bits per pixel, so a width
            // of 10 gives (320 + 7) / 8 = 40.
            int stride = (w * format.BitsPerPixel + 7) / 8;
            byte[] pixels = new byte[stride * h];
            // The array is pinned so the garbage collector cannot move it while the native
            // renderer writes through its address; the finally releases the pin even when Render
            // throws.
            GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
            try
            {
                renderer.Render(handle.AddrOfPinnedObject(), w, h, cstextrenderer.MTR_ImageFormat.MTR_IMAGE_BGRA, color);
            }
            finally
            {
                handle.Free();
            }
            // The bitmap's DPI on both axes is the renderer's default font resolution.
            double dpi = CsTextRenderer.defaultFontResolution;
            return BitmapSource.Create(w, h, dpi, dpi, format, null, pixels, stride);
        }
    }
}
