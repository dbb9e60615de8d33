namespace MineLia
{
    public enum MessageTypeContext3D
    {
        /// <summary>The graphics changed and the canvas is to be painted again.</summary>
        GraphicsNotification
    }
}
