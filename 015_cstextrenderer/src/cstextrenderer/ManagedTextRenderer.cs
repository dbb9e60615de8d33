using System;
using System.Runtime.InteropServices;

namespace cstextrenderer
{
	/// <summary>
	/// How the text given to the renderer is written.
	/// </summary>
	public enum MTR_Encoding
	{
		MTR_ENC_TEX
	}

	/// <summary>
	/// The pixel layout of the image the renderer draws into.
	/// </summary>
	public enum MTR_ImageFormat
	{
		MTR_IMAGE_BGRA
	}

	/// <summary>
	/// Whether a parse problem of the text is an error or a warning.
	/// </summary>
	public enum MTR_ErrorType
	{
		TYPE_ERROR, Parse_warning
	}

	/// <summary>
	/// The rest of the text renderer's wrapper: the renderer's start, its font families, and one
	/// renderer's text, size and image.
	/// </summary>
	public partial class ManagedTextRenderer
	{
		/// <summary>
		/// Starts the native text renderer with the fonts of the distribution (and the system's
		/// when asked), logging to the file when one is given.
		/// </summary>
		/// <returns>whether it started</returns>
		public static bool init(string distDir, [MarshalAs(UnmanagedType.U1)] bool systemFonts, string logFile)
		{
			return Module1.fltxtInit(distDir, systemFonts, logFile);
		}

		public static string getFontFamilyName(int index)
		{
			return Module1.fltxtGetFontFamilyName(index);
		}

		/// <param name="resolution">pixels per inch</param>
		/// <param name="style">the style bits (bold, italic)</param>
		/// <param name="size">the size in points</param>
		public unsafe ManagedTextRenderer(int resolution, string font, int style, int size, [MarshalAs(UnmanagedType.U1)] bool antialias, [MarshalAs(UnmanagedType.U1)] bool wysiwyg)
		{
			m_textRenderer = new NativeTextRenderer(Module1.fltxtCreate(resolution, font, style, size, antialias, wysiwyg));
		}

		private unsafe flboost.TextRenderer* Native
		{
			get { return m_textRenderer.get(); }
		}

		public unsafe void setPaddingPixelsX(int pixels)
		{
			Module1.fltxtSetPadding(Native, pixels, Native->paddingY);
		}

		public unsafe void setPaddingPixelsY(int pixels)
		{
			Module1.fltxtSetPadding(Native, Native->paddingX, pixels);
		}

		public unsafe int getResolution()
		{
			return Native->resolution;
		}

		/// <returns>false when the text does not parse; the getParse* methods tell why</returns>
		public unsafe bool setText(MTR_Encoding encoding, string text)
		{
			return Module1.fltxtSetText(Native, (int)encoding, text);
		}

		/// <summary>
		/// Draws the text into the image of the given size, in the color (ARGB).
		/// </summary>
		public unsafe void render(MTR_ImageFormat format, IntPtr buffer, int width, int height, int argb)
		{
			Module1.fltxtRender(Native, (int)format, buffer, width, height, argb);
		}

		public unsafe int getWidth()
		{
			return Module1.fltxtGetWidth(Native);
		}

		public unsafe int getHeight()
		{
			return Module1.fltxtGetHeight(Native);
		}

		public unsafe int getFirstBaseline()
		{
			return Module1.fltxtGetFirstBaseline(Native);
		}

		/// <summary>
		/// The last parse problem: its resource key, where it is in the text, its message and
		/// kind; the key is empty when the text parsed.
		/// </summary>
		public unsafe string getParseError()
		{
			return Module1.fltxtGetParseError(Native);
		}

		public unsafe int getParseErrorPosition()
		{
			return Module1.fltxtGetParseErrorPosition(Native);
		}

		public unsafe string getParseErrorMessage()
		{
			return Module1.fltxtGetParseErrorMessage(Native);
		}

		public unsafe MTR_ErrorType getParseErrorType()
		{
			return (MTR_ErrorType)Module1.fltxtGetParseErrorType(Native);
		}
	}
}
