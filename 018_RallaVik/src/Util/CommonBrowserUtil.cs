using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Util
{
    /// <summary>
    /// What the desktop's embedded browsers share.
    /// </summary>
    public static class CommonBrowserUtil
    {
        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetSetCookie(string url, string cookieName, string cookieData);

        /// <summary>
        /// Sets cookies that the server sends for the embedded browsers: the first value is the
        /// page's address, each other value a cookie ("name=value; attributes").
        /// </summary>
        public static void setCookie(IEnumerable<string> values)
        {
            List<string> list = values.ToList();
            for (int i = 1; i < list.Count; i++)
            {
                InternetSetCookie(list[0], null, list[i]);
            }
        }
    }
}
