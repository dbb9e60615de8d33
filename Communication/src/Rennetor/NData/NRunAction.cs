namespace Rennetor.NData
{
    /// <summary>
    /// An action the server asks the client to run, as if the user had.
    /// </summary>
    public class NRunAction
    {
        public string ActionTag { get; set; }

        public bool Blocking { get; set; }
    }
}
