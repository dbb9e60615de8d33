using System;
using System.Security.Cryptography;
using System.Text;

namespace IxteTia
{
    /// <summary>
    /// Protects data with the local data protection of the current user (the password of an
    /// encrypted connection in ConnectWindow). The result is Base64 text; only the same user on
    /// the same machine can read it.
    /// </summary>
    public static class ProtectedDataUtil
    {
        public static string encryptLocalData(string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            return Convert.ToBase64String(ProtectedData.Protect(bytes, null, DataProtectionScope.CurrentUser));
        }
    }
}
