namespace Rennetor.NData
{
    /// <summary>
    /// A menu whose button runs an action.
    /// </summary>
    public class NMenuWithAction : NMenu
    {
        public NAction Action { get; set; }
    }
}
