namespace cscontext3d
{
    /// <summary>
    /// The kinds of messages passed locally from the renderer, one per ManagedLocalRendererMessage
    /// subclass.
    /// </summary>
    public enum ManagedLocalRendererMessageType
    {
        Context3dMessage,
        ExceptionMessage,
        StatusBarDataMessage
    }
}
