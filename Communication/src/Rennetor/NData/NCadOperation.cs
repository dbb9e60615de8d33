using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A CAD operation the server asks the client to run; the subclass names the operation.
    /// </summary>
    public class NCadOperation
    {
        /// <summary>
        /// The name the server sent the operation under.
        /// </summary>
        [JsonProperty("Type")]
        private string type;

        /// <summary>
        /// The operation's name, under which the server sent it and expects the reply.
        /// </summary>
        public string GetOperationType()
        {
            return type ?? GetType().Name;
        }
    }
}
