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
        /// Named values that go with the message (a host, a file); AddParameterPair adds to the
        /// last group.
        /// </summary>
        public List<List<Tuple<string, string>>> ParameterPairs { get; } = new List<List<Tuple<string, string>>>();

        public void AddParameterPair(string name, string value)
        {
            if (ParameterPairs.Count == 0)
            {
                ParameterPairs.Add(new List<Tuple<string, string>>());
            }
            ParameterPairs[ParameterPairs.Count - 1].Add(Tuple.Create(name, value));
        }
    }
}
