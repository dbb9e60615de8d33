namespace Rennetor.NData
{
    /// <summary>
    /// A card of a card pack, stack or single card; when it is not the selected one, whether it
    /// gives up its space in the pack (else it keeps it hidden).
    /// </summary>
    public class NCard : NAbstractContainer
    {
        public bool CardPackToVisible { get; set; }
    }
}
