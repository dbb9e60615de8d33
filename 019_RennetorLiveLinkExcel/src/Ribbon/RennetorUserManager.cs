namespace Rennetor.LiveLink.Excel.Ribbon
{
    using RallaVik;

    /// <summary>
    /// The user to sign in to the server as, with the password's hash; at first the client's
    /// default user and the hash stored for it.
    /// </summary>
    public class RennetorUserManager : IRennetorUserManager
    {
        public RennetorUserManager()
        {
            var users = new FileUserManager();
            string hash;
            if (users.DefaultUsername != null && users.UserToPassword.TryGetValue(users.DefaultUsername, out hash))
            {
                SetUserDataHash(users.DefaultUsername, hash);
            }
        }

        public string Password { get; private set; }

        public string Username { get; private set; }

        public void SetUserData(string username, string password)
        {
            SetUserDataHash(username, new string(SecurityUtil.Encrypt(password.ToCharArray())));
        }

        public void SetUserDataHash(string username, string passwordHash)
        {
            Username = username;
            Password = passwordHash;
        }
    }
}
