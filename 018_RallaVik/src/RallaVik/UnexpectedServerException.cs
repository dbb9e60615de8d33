using System;

namespace RallaVik
{
    /// <summary>
    /// The server failed in a way it did not report as an error of the request.
    /// </summary>
    public class UnexpectedServerException : CsException
    {
        public UnexpectedServerException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
