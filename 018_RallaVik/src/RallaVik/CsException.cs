using System;
using System.Collections.Generic;
using System.Linq;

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

        public CsException(string message, Exception innerException) : base(message, innerException)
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

        /// <summary>
        /// The resource id of the server's message; the message itself where it sent none.
        /// </summary>
        public virtual string MessageResource => Message;

        public string GetDetailMessage()
        {
            return string.Join("\n", ParameterPairs.SelectMany(group => group).Where(pair => pair.Item1 == "Detail").Select(pair => pair.Item2));
        }
    }
}
