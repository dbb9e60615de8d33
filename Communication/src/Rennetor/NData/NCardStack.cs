namespace Rennetor.NData
{
    /// <summary>
    /// Cards one under another.
    /// </summary>
    public class NCardStack : NAbstractContainer
    {
    }
}
