namespace Rennetor.NData
{
    /// <summary>
    /// A place for one card.
    /// </summary>
    public class NSingleCard : NAbstractContainer
    {
    }
}
