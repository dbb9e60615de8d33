using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices; // Needed for the HandleProcessCorruptedState attribute.

namespace cscontext3d
{

    /// <summary>
    /// Local renderer message holding a native context 3d message.
    /// </summary>
    public class ManagedContext3dMessage : ManagedLocalRendererMessage, IDisposable
    {
        /// <summary>
        /// Owned by this wrapper and released when it is disposed. May be null, so it is checked
        /// before release.
        /// </summary>
        private readonly NativeContext3dMessage m_message;

        /// <summary>
        /// Takes ownership of the given native message.
        /// </summary>
        internal unsafe ManagedContext3dMessage(caldafen.Context3dMessagePtr* message_)
            : base(ManagedLocalRendererMessageType.Context3dMessage)
        {
            m_message = new NativeContext3dMessage(message_);
        }

        /// <summary>
        /// Lets corrupted-state exceptions raised by native code reach this method instead of
        /// bypassing it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                // The release is in finally, so it still runs if anything added to the try block
                // throws.
                try
                {
                }
                finally
                {
                    if(m_message!=null) m_message.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the native message held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


    /// <summary>
    /// Local renderer message holding a native exception message.
    /// </summary>
    public class ManagedExceptionMessage : ManagedLocalRendererMessage, IDisposable
    {
        private readonly NativeExceptionMessage m_message;

        /// <summary>
        /// Takes ownership of the given native message.
        /// </summary>
        internal unsafe ManagedExceptionMessage(caldafen.ExceptionMessagePtr* message_)
            : base(ManagedLocalRendererMessageType.ExceptionMessage)
        {
            m_message = new NativeExceptionMessage(message_);
        }

        private void doOnDispose()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                try
                {
                    // Runs first. The native message is released in finally even if this throws.
                    this.doOnDispose();
                }
                finally
                {
                    if(m_message!=null) m_message.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the native message held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Local renderer message holding native status bar data.
    /// </summary>
    public class ManagedStatusBarDataMessage : ManagedLocalRendererMessage, IDisposable
    {
        private readonly NativeStatusBarDataMessage m_message;

        /// <summary>
        /// Takes ownership of the given native message.
        /// </summary>
        internal unsafe ManagedStatusBarDataMessage(caldafen.StatusBarDataMessagePtr* message_)
            : base(ManagedLocalRendererMessageType.StatusBarDataMessage)
        {
            m_message = new NativeStatusBarDataMessage(message_);
        }

        private void doOnDispose()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                try
                {
                    // Runs first. The native message is released in finally even if this throws.
                    this.doOnDispose();
                }
                finally
                {
                    if(m_message!=null) m_message.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the native message held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
