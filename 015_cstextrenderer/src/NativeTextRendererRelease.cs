/// <summary>
/// The other half of the native text renderer handle: reset deletes the renderer it holds.
/// </summary>
public partial class NativeTextRenderer
{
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
