namespace Rennetor.Command
{
    /// <summary>
    /// Whether the server answered a service with its result or with an error.
    /// </summary>
    public enum ServiceAnswerType
    {
        Answer,
        ErrorAnswer
    }
}
