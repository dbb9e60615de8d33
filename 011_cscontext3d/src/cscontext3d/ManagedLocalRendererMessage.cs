namespace cscontext3d
{
    /// <summary>
    /// Base class of the messages passed locally from the renderer.
    /// </summary>
    public class ManagedLocalRendererMessage
    {
        /// <summary>
        /// The type of this message for C#.
        /// </summary>
        protected ManagedLocalRendererMessageType m_type;
        
        /// <summary>
        /// Returns the type of this message.
        /// </summary>
        public ManagedLocalRendererMessageType getMessageType()
        {
            return m_type;
        }

        /// <summary>
        /// Only subclasses can create messages. Each passes its own type, and getMessageType
        /// returns it unchanged.
        /// </summary>
        protected ManagedLocalRendererMessage(ManagedLocalRendererMessageType type_)
        {
            m_type = type_;
        }

    }
}
