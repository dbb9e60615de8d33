using System;
using RallaVik;
using Rennetor.NData;

namespace Communication.Communication
{
    /// <summary>
    /// Turns what the server sends about commands into the client's terms.
    /// </summary>
    public static class CommandUtil
    {
        /// <summary>
        /// The server's error as an exception the client shows.
        /// </summary>
        public static Exception createException(NException exception)
        {
            return new CsServerException(exception.Message);
        }
    }
}
