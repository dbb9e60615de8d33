namespace RallaVik
{
    /// <summary>
    /// The server refused for want of a licence.
    /// </summary>
    public class CsServerLicenseException : CsServerException
    {
        public CsServerLicenseException(string messageResource) : base(messageResource)
        {
        }
    }
}
