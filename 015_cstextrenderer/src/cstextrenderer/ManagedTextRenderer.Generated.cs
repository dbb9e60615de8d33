/*
 * Wraps a NativeTextRenderer for managed callers: static methods forward settings and font-family
 * queries to Module1, and disposal first resets the wrapped renderer, then disposes it.
 */
using System;
using System.Runtime.InteropServices;


namespace cstextrenderer
{
public partial class ManagedTextRenderer : IDisposable
{
	readonly NativeTextRenderer m_textRenderer;

	//whether to make the bounding boxes of texts visible.
	public static void setShowBoundingBoxes (
		[MarshalAs(UnmanagedType.U1)] bool flag_)
	{
		Module1.fltxtSetShowBoundingBoxes(flag_);
	}

	private void doOnDispose()
	{
		m_textRenderer.reset();
	}

	public static int getNumberOfFontFamilies ()
	{
		return Module1.fltxtGetNumberOfFontFamilies();
	}

	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			try
			{
				doOnDispose();
			}
			finally
			{
				// This sits in finally so the native renderer is still disposed when reset throws.
				m_textRenderer.Dispose();
			}
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
}
