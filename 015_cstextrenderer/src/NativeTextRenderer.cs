/*
 * Holds an unmanaged TextRenderer pointer and exposes disposal of it through the standard dispose
 * pattern.
 */
using System;

public partial class NativeTextRenderer : IDisposable
{
	private unsafe flboost.TextRenderer* m_ptr;

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
