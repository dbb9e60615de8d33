/// <summary>
/// The other halves of the native handles: each holds the native smart pointer it is given
/// and deletes it, with what it holds, when disposed.
/// </summary>
public partial class NativeContext3dMessage
{
    /// <summary>
    /// The wrapper takes the given native smart pointer as its own; Dispose(true) deletes it, so
    /// the caller must not delete it as well.
    /// </summary>
    public unsafe NativeContext3dMessage(caldafen.Context3dMessagePtr* ptr_) { m_ptr = ptr_; }

    protected virtual unsafe void Dispose(bool disposing)
    {
        // The pointer is deleted only on the disposing path; a call with false leaves it alone.
        // Clearing m_ptr afterwards keeps the field from pointing at freed memory.
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}

public partial class NativeExceptionMessage
{
    public unsafe NativeExceptionMessage(caldafen.ExceptionMessagePtr* ptr_) { m_ptr = ptr_; }

    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}

public partial class NativeStatusBarDataMessage
{
    public unsafe NativeStatusBarDataMessage(caldafen.StatusBarDataMessagePtr* ptr_) { m_ptr = ptr_; }

    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}

public partial class NativeRendererEvent
{
    /// <summary>Releases the held event; the smart pointer stays, empty.</summary>
    public unsafe void reset()
    {
        // Passing null empties the smart pointer in place; Dispose, by contrast, deletes the smart
        // pointer itself and clears m_ptr.
        Module1.RendererEventPtr_reset(m_ptr, null);
    }

    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}

public partial class NativeRendererDeserialization
{
    public unsafe void reset()
    {
        // The call leaves m_ptr set; only Dispose(true) deletes the wrapper's pointer and clears
        // the field.
        reset(null);
    }

    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}

public partial class NativeRendererMessage
{
    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}

public partial class NativeRendererSerialization
{
    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}

public partial class NativeRendererEventClientPortHandle
{
    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}

public partial class NativeThreadHandle
{
    public unsafe NativeThreadHandle(caldafen.AttachableThreadPtr* ptr_) { m_ptr = ptr_; }

    /// <summary>
    /// The raw pointer is handed out while the wrapper keeps ownership; it is no longer valid once
    /// Dispose(true) deletes it and sets m_ptr to null.
    /// </summary>
    public unsafe caldafen.AttachableThreadPtr* GetPointer()
    {
        return m_ptr;
    }

    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing) { Module1.delete(m_ptr); m_ptr = null; }
    }
}
