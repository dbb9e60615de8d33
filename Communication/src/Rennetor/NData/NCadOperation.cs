namespace Rennetor.NData
{
    /// <summary>
    /// A CAD operation the server asks the client to run; the subclass names the operation.
    /// </summary>
    public abstract class NCadOperation
    {
        /// <summary>
        /// The operation's name, under which the server sent it and expects the reply.
        /// </summary>
        public string GetOperationType()
        {
            return GetType().Name;
        }
    }
}
