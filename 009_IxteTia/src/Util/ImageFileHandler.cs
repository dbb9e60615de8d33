/*
 * Renders a TeX equation to a PNG file and reports the image's size and resolution. The public
 * entry runs the work synchronously on the window manager's dispatcher with renderer error logging
 * turned on. The renderer draws into a pinned pixel buffer, which is wrapped as a bitmap and
 * encoded to the given path.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Rennetor.NData;
using Communication.Util;

namespace IxteTia.Util
{
    class ImageFileHandler : IImageFileHandler
    {
        private readonly DesktopApplication desktopApp;

        public ImageFileHandler(DesktopApplication desktopApp)
        {
            this.desktopApp = desktopApp;
        }

        public ImageInfo CreateEquationImageFile(string filePath, string equation)
        {
            // Null or empty equations return null without using the dispatcher or touching the
            // file.
            if (equation == null || equation.Length == 0) 
                return null;

            // Invoke blocks the caller until rendering finishes on the dispatcher's thread, so the
            // caller gets the finished ImageInfo.
            return desktopApp.WindowManager.GetDispatcher().Invoke(DispatcherPriority.Normal, new Func<ImageInfo>(() => DoCreateEquationImageFile(filePath, equation, true))) as ImageInfo;
        }

        private ImageInfo DoCreateEquationImageFile(string filePath, string equation, bool isLoggingEnabled = false)
        {
            var textRenderer = new TextRenderer.CsTextRenderer(Controls.WidgetUtil.DefaultFont, true);
            // A rejected equation yields an ImageInfo that carries only the error text, and no
            // file is written.
            if (!textRenderer.SetText(cstextrenderer.MTR_Encoding.MTR_ENC_TEX, equation))
            {
                var errorInfo = textRenderer.GetErrorInfo();
                if (isLoggingEnabled)
                    TextRenderer.CsTextRendererErrorLogger.Log(errorInfo);
                return new ImageInfo { ErrorString = errorInfo.ToString() };
            }

            var w = textRenderer.GetWidth();
            var h = textRenderer.GetHeight();
            // A zero or negative size returns null, also without writing a file.
            if (w <= 0 || h <= 0)
                return null;

            var dpi = TextRenderer.CsTextRenderer.defaultFontResolution;
            var pixelFormat = PixelFormats.Pbgra32;
            // Stride is the row length in bytes, rounded up. Pbgra32 uses 32 bits per pixel, so a
            // width of 10 gives (320 + 7) / 8 = 40 bytes per row.
            var stride = (w * pixelFormat.BitsPerPixel + 7) / 8;
            var pixels = new byte[stride * h];
            // The buffer is pinned so its address stays fixed while the renderer writes through
            // it. The pin is released in finally once Render returns.
            var handle = System.Runtime.InteropServices.GCHandle.Alloc(pixels, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                textRenderer.Render(handle.AddrOfPinnedObject(), w, h, cstextrenderer.MTR_ImageFormat.MTR_IMAGE_BGRA, Colors.Black);
            }
            finally
            {
                handle.Free();
            }
            var bitmap = BitmapSource.Create(w, h, dpi, dpi, pixelFormat, null, pixels, stride);

            // FileMode.Create replaces any existing file at the path.
            var fs = new FileStream(filePath, FileMode.Create);
            var pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(bitmap));
            pngEncoder.Save(fs);
            fs.Close();

            return new ImageInfo {Width = w, Height = h, Dpi = dpi};
        }
    }
}
