namespace Rennetor.Communication
{
    /// <summary>
    /// The kind of client a connection serves; the server sets the session up for it.
    /// </summary>
    public enum ClientType
    {
        NORMAL,
        CAD,
        APP,
        ORDINARY_RENNETOR_CLIENT,
        DESKTOP
    }
}
