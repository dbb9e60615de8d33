/*
 * Partial wrapper classes each keep a raw pointer, m_ptr, to a native holder object and give it
 * the standard dispose pattern. Some also expose that pointer through GetPointer, so managed
 * callers can pass it straight to Module1 functions. Others let a caller replace the held object
 * with reset or check whether anything is held with op_LogicalNot.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

public partial class NativeContext3dMessage : IDisposable
{
    /// <summary>
    /// Pointer to the native holder; every native call on this wrapper goes through it.
    /// </summary>
    private unsafe caldafen.Context3dMessagePtr* m_ptr;

    public void Dispose()
    {
        Dispose(true);
        // Called only after the Dispose(true) overload has run, so the finalizer no longer runs
        // for an object that is already released.
        GC.SuppressFinalize(this);
    }
}

public partial class NativeExceptionMessage : IDisposable
{
    private unsafe caldafen.ExceptionMessagePtr* m_ptr;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class NativeStatusBarDataMessage : IDisposable
{
    private unsafe caldafen.StatusBarDataMessagePtr* m_ptr;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class NativeRendererEvent : IDisposable
{
    private unsafe caldafen.RendererEventPtr* m_ptr;

    /// <summary>
    /// Hands out the raw holder pointer without transferring ownership; it must not be used after
    /// Dispose.
    /// </summary>
    public unsafe caldafen.RendererEventPtr* GetPointer()
    {
        return m_ptr;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class NativeRendererDeserialization : IDisposable
{
    private unsafe caldafen.BlockDeserializationPtr* m_ptr;

    public unsafe void reset(BlockDeserialization* src_)
    {
        // Passes the holder and the new native object to Module1, which replaces whatever the
        // holder currently points at.
        Module1.BlockDeserializationPtr_reset(m_ptr, src_);
    }

    // True if no native object is held.
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool op_LogicalNot()
    {
        // Reads the first 64-bit word of the holder as its stored pointer; zero means empty.
        return *(long*)m_ptr == 0L;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class NativeRendererMessage : IDisposable
{
    private unsafe caldafen.RendererMessagePtr* m_ptr;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public unsafe caldafen.RendererMessagePtr* GetPointer()
    {
        return m_ptr;
    }
}

public partial class NativeRendererSerialization : IDisposable
{
    private unsafe caldafen.BlockSerializationPtr* m_ptr;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public unsafe void reset(BlockSerialization* src_)
    {
        Module1.BlockSerializationPtr_reset(m_ptr, src_);
    }

    // True if no native object is held.
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool op_LogicalNot()
    {
        // Same empty test as the deserialization wrapper: a zero first word means nothing is held.
        return *(long*)m_ptr == 0L;
    }
}

public partial class NativeRendererEventClientPortHandle : IDisposable
{
    private unsafe caldafen.RendererEventClientPortPtr* m_ptr;

    public unsafe void reset(pelsavel.RendererEventClientPort* src_)
    {
        Module1.RendererEventClientPortPtr_reset(m_ptr, src_);
    }

    public unsafe caldafen.RendererEventClientPortPtr* GetPointer()
    {
        return m_ptr;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class NativeThreadHandle : IDisposable
{
    private unsafe caldafen.AttachableThreadPtr* m_ptr;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public unsafe void reset(pelsavel.AttachableThread* src_)
    {
        // Replaces the attachable thread held by m_ptr with src_ through Module1.
        Module1.AttachableThreadPtr_reset(m_ptr, src_);
    }
}
