using System;
using System.Collections.Generic;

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

        /// <summary>
        /// The name-value pairs that go with each message, the first list with the exception's
        /// own message.
        /// </summary>
        public List<List<Tuple<string, string>>> ParameterPairs { get; } = new List<List<Tuple<string, string>>> { new List<Tuple<string, string>>() };

        /// <summary>
        /// Adds the pair to the last message.
        /// </summary>
        public void AddParameterPair(string name, string value)
        {
            ParameterPairs[ParameterPairs.Count - 1].Add(Tuple.Create(name, value));
        }
    }
}
