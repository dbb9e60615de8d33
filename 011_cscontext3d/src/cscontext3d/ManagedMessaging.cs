using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices; // Needed for the HandleProcessCorruptedState attribute.


namespace cscontext3d
{
    /// <summary>
    /// Renderer event holding a native event and its deserialization.
    /// </summary>
    public class ManagedRendererEvent : IDisposable
    {
        /// <summary>
        /// The event and its deserialization are owned together and released together.
        /// </summary>
        private readonly NativeRendererEvent m_event;
        private readonly NativeRendererDeserialization m_deserialization;

        private void doOnDispose()
        {
            // Clears both native holders before their wrappers are disposed. There is no null
            // check here, so a null field throws, and the finally blocks below still run.
            m_event.reset();
            m_deserialization.reset();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                // The nested finally blocks dispose the deserialization before the event. The
                // event is still disposed if disposing the deserialization throws.
                try
                {
                    this.doOnDispose();
                }
                finally
                {
                    try
                    {
                        if(m_deserialization!=null) m_deserialization.Dispose();
                    }
                    finally
                    {
                        if(m_event!=null) m_event.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Releases the native event held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Renderer message holding a native message and its serialization.
    /// </summary>
    public class ManagedRendererMessage : IDisposable
    {
        private readonly NativeRendererMessage m_message;
        private readonly NativeRendererSerialization m_serialization;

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
                    this.doOnDispose();
                }
                finally
                {
                    // The serialization is disposed before the message. The message is still
                    // disposed if the serialization's disposal throws.
                    try
                    {
                        if(m_serialization!=null) m_serialization.Dispose();
                    }
                    finally
                    {
                        if(m_message!=null) m_message.Dispose();
                    }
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

    public partial class ManagedRendererEventClientPort : IDisposable
    {
        /// <summary>
        /// Native client port owned by this wrapper and released on Dispose.
        /// </summary>
        private readonly NativeRendererEventClientPortHandle m_rendererEventClientPort;

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                try
                {
                    // Runs first. The port is released in finally even if this throws.
                    this.doOnDispose();
                }
                finally
                {
                    if(m_rendererEventClientPort!=null) m_rendererEventClientPort.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the native client port held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Holds a native thread handle, released on Dispose.
    /// </summary>
    public class ManagedThread : IDisposable
    {
        private readonly NativeThreadHandle m_thread;

        /// <summary>
        /// Creates the native thread object under the given name; it is attached to no thread
        /// and not interrupted.
        /// </summary>
        public unsafe ManagedThread(string name_)
        {
            IntPtr name = Marshal.StringToHGlobalAnsi(name_);
            try
            {
                m_thread = new NativeThreadHandle(Module1.AttachableThread_create((sbyte*)name));
            }
            finally
            {
                Marshal.FreeHGlobal(name);
            }
        }

        /// <summary>
        /// Attaches the calling thread to the native thread object, so native code running on it
        /// sees its interrupt flag.
        /// </summary>
        public unsafe void attachThread()
        {
            Module1.AttachableThread_attach(m_thread.GetPointer());
        }

        public unsafe void detachThread()
        {
            Module1.AttachableThread_detach(m_thread.GetPointer());
        }

        /// <summary>
        /// Sets the native interrupt flag; the flag stays set.
        /// </summary>
        public unsafe void interrupt()
        {
            Module1.AttachableThread_interrupt(m_thread.GetPointer());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isInterrupted()
        {
            return Module1.AttachableThread_isInterrupted(m_thread.GetPointer());
        }

        public void Detach()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if(disposing)
            {
                try
                {
                }
                finally
                {
                    // The handle is released in finally, so it is freed even if the try block
                    // throws.
                    if(m_thread!=null) m_thread.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the native thread held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


    /// <summary>
    /// Base event factory for renderers.
    /// </summary>
    public class ManagedRendererEventFactory : IDisposable
    {
        /// <summary>
        /// Holds nothing to release. Subclasses can override this.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        
        /// <summary>
        /// Releases the resources held by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Represents the validity of the current renderer implementations.
    /// </summary>
    public class ManagedRendererInitStatus
    {
        // The type of this renderer.
        private string m_typeString;
        // Missing renderer requirements.
        private string[] m_missingRequirements;
        // Missing action for the requirements.
        private MissingRequirementAction m_missingRequirementAction;

        /// <summary>
        /// Private, so instances come only from factory methods such as createFatal.
        /// </summary>
        private ManagedRendererInitStatus()
        {
        }

        // Creates a status describing a fatal internal error with the given message.
        public static unsafe ManagedRendererInitStatus createFatal(SByte* message_)
        {
            // The message becomes the only missing requirement, so isRendererRequirementsFulfilled
            // returns false. The renderer type stays null.
            ManagedRendererInitStatus status = new ManagedRendererInitStatus();

            status.m_missingRequirements = new string[]{Marshal.PtrToStringAnsi((IntPtr)message_)};
            status.m_missingRequirementAction = MissingRequirementAction.InternalError;

            return status;
        }

        // Returns true only if No missing requirements were found.
        [return: MarshalAs(UnmanagedType.U1)]
        public bool isRendererRequirementsFulfilled()
        {
            // m_missingRequirements must be non-null. An empty array means all requirements are
            // met.
            return m_missingRequirements.Length==0;
        }

        // Missing renderer requirements.
        public string[] getMissingRequirements()
        {
            return m_missingRequirements;
        }

        /// <summary>
        /// For a status from createFatal this is always InternalError.
        /// </summary>
        public MissingRequirementAction getMissingRequirementAction()
        {
            return m_missingRequirementAction;
        }

        // The type of this renderer.
        public string getRendererType()
        {
            return m_typeString;
        }
    }
}
