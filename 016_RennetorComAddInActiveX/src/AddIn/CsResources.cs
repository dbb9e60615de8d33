namespace Rennetor.ComAddIn.AddIn
{
    /// <summary>
    /// Where the add-in finds the installation's files (its root).
    /// </summary>
    public class CsResources
    {
        public CsResources(string rennetorRoot)
        {
            RennetorRoot = rennetorRoot;
        }

        public string RennetorRoot { get; private set; }
    }
}
