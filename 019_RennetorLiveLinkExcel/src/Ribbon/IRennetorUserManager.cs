namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Interface used to set
    /// the user and password used when logging on to the LiveLink server.
    /// </summary>
    public interface IRennetorUserManager {
        /// <summary>
        /// Credentials for logging on to the server.
        /// </summary>
        string Password { get; }
        string Username { get; }
        void SetUserData(string username, string password);
        /// <summary>
        /// Stores a password that has already been hashed.
        /// </summary>
        void SetUserDataHash(string username, string passwordHash);
    }
}
