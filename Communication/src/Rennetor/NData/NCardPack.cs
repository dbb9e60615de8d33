namespace Rennetor.NData
{
    /// <summary>
    /// Cards on top of each other, the selected one shown.
    /// </summary>
    public class NCardPack : NAbstractContainer
    {
    }
}
