using System;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// An error of the add-in whose message is ready to be shown to the user.
    /// </summary>
    public class LiveLinkException : Exception
    {
        public LiveLinkException(string message) : base(message)
        {
        }

        public LiveLinkException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
