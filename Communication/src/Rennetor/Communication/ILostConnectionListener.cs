namespace Rennetor.Communication
{
    /// <summary>
    /// Hears that the connection to the server was lost (not closed by the client), e.g. to
    /// reconnect.
    /// </summary>
    public interface ILostConnectionListener
    {
        void LostConnection();
    }
}
