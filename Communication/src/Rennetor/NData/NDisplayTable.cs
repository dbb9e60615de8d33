namespace Rennetor.NData
{
    /// <summary>
    /// A table that only shows its rows (the columns and rows may come as changes); whether its
    /// selection is sent blocking.
    /// </summary>
    public class NDisplayTable : NTable
    {
        public bool IsBlocking { get; set; }
    }
}
