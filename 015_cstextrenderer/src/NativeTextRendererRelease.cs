/// <summary>
/// The other half of the native text renderer handle: it holds the renderer it is given, and
/// reset deletes it.
/// </summary>
public partial class NativeTextRenderer
{
	public unsafe NativeTextRenderer(flboost.TextRenderer* renderer)
	{
		m_ptr = renderer;
	}

	public unsafe flboost.TextRenderer* get()
	{
		return m_ptr;
	}

	public unsafe void reset()
	{
		Module1.delete(m_ptr);
		m_ptr = null;
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
			reset();
	}
}
