using System;
using System.Collections.Generic;
using System.Linq;

namespace RallaVik
{
    /// <summary>
    /// An error that the server answered with. The message is the server's resource key with its
    /// '#' parameters (FlLocale resolves both); the named values go in ParameterPairs, one group a
    /// message, and the details in pairs named "Detail".
    /// </summary>
    public class CsServerException : CsException
    {
        public CsServerException(string messageResource) : base(messageResource)
        {
            MessageResource = messageResource ?? string.Empty;
            Messages[0] = MessageResource;
        }

        public override string MessageResource { get; }
    }
}
