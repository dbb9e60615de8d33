namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// One row of the material property settings grid: a property, the sheet range that holds its
    /// values, and their unit.
    /// </summary>
    public class MaterialPropertySettings
    {
        public string Name { get; set; }

        public string Range { get; set; }

        public string Unit { get; set; }
    }
}
