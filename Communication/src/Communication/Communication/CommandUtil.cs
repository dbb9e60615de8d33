using System;
using RallaVik;

namespace Communication.Communication
{
    /// <summary>
    /// Helpers for what the server sends along with its commands.
    /// </summary>
    public static class CommandUtil
    {
        /// <summary>
        /// The error the server reports (its message resource with '#' parameters) as the
        /// exception the client shows.
        /// </summary>
        public static Exception createException(string exception)
        {
            return new CsServerException(exception);
        }
    }
}
