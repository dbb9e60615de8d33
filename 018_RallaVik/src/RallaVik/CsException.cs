using System;

namespace RallaVik
{
    /// <summary>
    /// An error of the client whose message is a resource key or a plain text.
    /// </summary>
    public class CsException : Exception
    {
        public CsException(string message) : base(message)
        {
        }
    }
}
