using System;
using Rennetor.Command;

namespace Rennetor.Communication
{
    /// <summary>
    /// Hears of a lost or failed connection, an expired licence and a command the server refused.
    /// </summary>
    public interface ICommunicationErrorHandler
    {
        void HandleLicenseExpired(string url);

        void HandleCommunicationException(Exception ex);

        void HandleCommandAnswerException(BridgeCommand command, Exception ex);
    }
}
