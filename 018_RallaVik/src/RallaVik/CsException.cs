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
            Messages = new List<string> { message };
        }

        public CsException(string message, Exception innerException) : base(message, innerException)
        {
            Messages = new List<string> { message };
        }

        /// <summary>
        /// The messages to show, each a resource key or, after '#', a plain text; the exception's
        /// own message first.
        /// </summary>
        public List<string> Messages { get; }

        /// <summary>
        /// Adds a message after the others; later parameter pairs go with it.
        /// </summary>
        public void AppendMessage(string message)
        {
            Messages.Add(message);
            ParameterPairs.Add(new List<Tuple<string, string>>());
        }

        /// <summary>
        /// A web page that the error shows a link to, with the link's text.
        /// </summary>
        public string MessageUrl { get; set; }

        public string MessageUrlText { get; set; }

        /// <summary>
        /// Whether the program ends when the error's dialog is closed.
        /// </summary>
        public bool ExitOnClose { get; set; }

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
