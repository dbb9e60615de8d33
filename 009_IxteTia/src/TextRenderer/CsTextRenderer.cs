namespace IxteTia.TextRenderer
{
    using System;
    using System.Windows.Interop;
    using System.Windows.Media;

    using RallaVik;

    using cstextrenderer;

    /// <summary>
    /// C# version of TextRenderer.
    /// </summary>
    public class CsTextRenderer : IDisposable
    {
        /// <summary>
        /// The default resolution.
        /// </summary>
        public static int defaultFontResolution;

        /// <summary>
        /// The initiated.
        /// </summary>
        private static bool initiated;

        /// <summary>
        /// The default font.
        /// </summary>
        private static CsFont defaultFont;

        /// <summary>
        /// Instance of the ManagedTextRenderer.
        /// </summary>
        private ManagedTextRenderer managedTextRender;

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        private string text;
        #region static

        /// <summary>
        /// Initializes the text renderer.
        /// </summary>
        /// <param name="distrDir">
        /// The distribution directory.
        /// </param>
        public static void Init(string distrDir)
        {
            // Init runs once per process; later calls return at once. If the native init fails,
            // initiated stays false, so a later call tries again.
            if (initiated)
            {
                return;
            }

            /* The font point size is supposed to be defined in pt,
             * 1 pt = 1/72 inch, but this is assuming a screen resolution
             * of 72 pixels per inch. MTR requires resolution to be in units
             * of pixels per inch.
             * 
             * This means the resolution needs to be calculated by knowing
             * the actual number of pixels per inch in UI.
             */
            
            using (HwndSource source = new HwndSource(new HwndSourceParameters()))
            {
                // M11 is the horizontal device scale of the display, so 96 * M11 gives pixels per
                // inch. At 150% scaling M11 is 1.5 and the resolution is 144; the + 0.5 rounds to
                // the nearest integer instead of truncating.
                Matrix m = source.CompositionTarget.TransformToDevice;
                defaultFontResolution = (int)(96 * m.M11 + 0.5);
            }

            int defaultFontSize = 9;

            LightweightPreferences prefs = LightweightPreferences.getInstance(false);

            // The "cs.systemfonts" property wins when it is exactly "on" or "off". Any other
            // value, or none, falls back to the stored preference, and with no preference system
            // fonts stay on.
            bool useSystemFonts = true;
            string csSystemFonts = SystemUtil.GetProperty("cs.systemfonts");
            if ("off".Equals(csSystemFonts))
            {
                useSystemFonts = false;
            }
            else if ("on".Equals(csSystemFonts))
            {
                useSystemFonts = true;
            }
            else
            {
                string value;
                if (prefs.NameToValue.TryGetValue("graphics.fonts.usesystem", out value))
                {
                    useSystemFonts = value == "on";
                }
            }

            string logFile = SystemUtil.GetProperty("cs.textrendlogfile");

            // The default font is created even when init fails. Every later entry point calls
            // checkInit, so no renderer is built in that state.
            initiated = ManagedTextRenderer.init(distrDir, useSystemFonts, logFile);
            defaultFont = new CsFont("default", defaultFontSize, CsFont.NORMAL);
        }

        /// <summary>
        /// Sets a flag for drawing bounding boxes in text renderer.
        /// </summary>
        /// <param name="flag">
        /// The flag.
        /// </param>
        /// <exception cref="Exception">
        /// TextRenderer not initiated.
        /// </exception>
        public static void SetShowBoundingBoxes(bool flag)
        {
            // Throws CsException if Init has not succeeded.
            checkInit();
            ManagedTextRenderer.setShowBoundingBoxes(flag);
        }

        /// <summary>
        /// Checks that the TextRenderer has initiated.
        /// </summary>
        /// <exception cref="Exception">
        /// TextRenderer has not initialized yet.
        /// </exception>
        private static void checkInit()
        {
            if (!initiated)
            {
                throw new CsException("TextRenderer has not initialized yet.");
            }
        }

        /// <summary>
        /// Gets all font family names.
        /// </summary>
        /// <returns>
        /// Returns a list of font family names.
        /// </returns>
        public static string[] GetAllFontFamilyNames()
        {
            checkInit();
            // Indices run from 0 to n - 1 in the order the native renderer reports them.
            int n = ManagedTextRenderer.getNumberOfFontFamilies();

            string[] fontFamilies = new string[n];
            for (int i = 0; i < n; ++i)
            {
                fontFamilies[i] = ManagedTextRenderer.getFontFamilyName(i);
            }

            return fontFamilies;
        }
        #endregion
        #region object
        /// <summary>
        /// Initializes a new instance of the <see cref="CsTextRenderer"/> class.
        /// </summary>
        /// <param name="wysiwyg">
        /// The WYSIWYG.
        /// </param>
        public CsTextRenderer(bool wysiwyg)
            : this(null, wysiwyg)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsTextRenderer"/> class.
        /// </summary>
        /// <param name="font">
        /// The font.
        /// </param>
        /// <param name="wysiwyg">
        /// The WYSIWYG.
        /// </param>
        public CsTextRenderer(CsFont font, bool wysiwyg)
        {
            checkInit();
            
            // A null font falls back to the 9 pt default font created in Init.
            if (font == null)
            {
                font = defaultFont;
            }

            // The style is rebuilt from the bold and italic flags only, so any other style bits in
            // the font are dropped.
            int style = CsFont.NORMAL;
            if (font.IsBold())
            {
                style |= CsFont.BOLD;
            }

            if (font.IsItalic())
            {
                style |= CsFont.ITALIC;
            }

            // Every instance renders at the resolution measured once in Init, so a later DPI
            // change is not picked up.
            managedTextRender = new ManagedTextRenderer(
                defaultFontResolution,
                font.Name,
                style,
                font.SizePt,
                true,
                wysiwyg);
            // Every renderer starts with 2 pixels of padding on each axis. Callers may override
            // this afterwards.
            SetPadding(2, 2);
        }

        #region interface for TextRenderer

        /// <summary>
        /// Inheritted from IDisposable. Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            managedTextRender.Dispose();
        }

        /// <summary>
        /// Sets the margins for the widget.
        /// </summary>
        /// <param name="paddingX">
        /// The padding X.
        /// </param>
        /// <param name="paddingY">
        /// The padding Y.
        /// </param>
        public void SetPadding(int paddingX, int paddingY)
        {
            this.managedTextRender.setPaddingPixelsX(paddingX);
            this.managedTextRender.setPaddingPixelsY(paddingY);
        }

        /// <summary>
        /// Gets the resolution.
        /// </summary>
        /// <returns>
        /// The resolution.
        /// </returns>
        public int GetResolution()
        {
            return managedTextRender.getResolution();
        }

        /// <summary>
        /// Sets the text in the text renderer.
        /// </summary>
        /// <param name="encoding">
        /// The encoding.
        /// </param>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <returns>
        /// True if successful.
        /// </returns>
        public bool SetText(MTR_Encoding encoding, string text)
        {
            // The text is kept so GetErrorInfo can quote it even when setText fails.
            this.text = text;
            return managedTextRender.setText(encoding, text);
        }
        #endregion

        /// <summary>
        /// Renders the text to a buffer that is setup with the given width and 
        /// height.
        /// </summary>
        /// <param name="buffer">
        /// The buffer.
        /// </param>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        /// <param name="format">
        /// The format.
        /// </param>
        /// <param name="color">
        /// The color.
        /// </param>
        public void Render(IntPtr buffer, int width, int height, MTR_ImageFormat format, Color color)
        {
            // Packs the color as ARGB in one int: A in bits 24-31, R in 16-23, G in 8-15, B in
            // 0-7. Opaque red (255,255,0,0) becomes 0xFFFF0000, a negative int.
            int javaColor = ((int)color.R) << 16 | ((int)color.G) << 8 | ((int)color.B) | ((int)color.A) << 24;
            this.managedTextRender.render(format, buffer, width, height, javaColor);
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <returns>
        /// The width.
        /// </returns>
        public int GetWidth()
        {
            return this.managedTextRender.getWidth();
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <returns>
        /// The height.
        /// </returns>
        public int GetHeight()
        {
            return this.managedTextRender.getHeight();
        }

        /// <summary>
        /// Gets the first base line.
        /// </summary>
        /// <returns>
        /// Gets the base line.
        /// </returns>
        public int getFirstBaseline()
        {
            return this.managedTextRender.getFirstBaseline();
        }

        /// <summary>
        /// Gets the error info for text renderer failure.
        /// </summary>
        /// <returns>
        /// The instance of CsTextRendererErrorInfo.
        /// </returns>
        public CsTextRendererErrorInfo GetErrorInfo()
        {
            // Takes a snapshot of the last parse state together with the text passed to SetText.
            return new CsTextRendererErrorInfo
                       {
                           ParseError = this.managedTextRender.getParseError(), 
                           ParseErrorPosition = this.managedTextRender.getParseErrorPosition(), 
                           ParseErrorMessage = this.managedTextRender.getParseErrorMessage(), 
                           ErrorType = this.managedTextRender.getParseErrorType(),
                           ParseString = this.text
                       };
        }
        #endregion
    }
}
