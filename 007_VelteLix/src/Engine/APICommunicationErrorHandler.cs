/*
 * Turns communication failures into exceptions: an expired license raises a CsException,
 * communication errors are logged and then rethrown, and command-answer errors are rethrown
 * unchanged.
 */
using System;
using Rennetor.Command;
using Rennetor.Communication;
using Rennetor.Logging;
using RallaVik;

namespace VelteLix.Engine
{
    class APICommunicationErrorHandler : ICommunicationErrorHandler
    {
        public void HandleLicenseExpired(String url)
        {
            throw new CsException("The_license_has_expired");
        }

        public void HandleCommunicationException(Exception ex)
        {
            Logger.Log(ex.Message);
            throw ex;
        }

        public void HandleCommandAnswerException(BridgeCommand command, Exception ex)
        {
            throw ex;
        }
    }
}
