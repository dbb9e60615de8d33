namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// One row of the material property settings grid: a property name of the sheet, its cell, the
    /// property assigned to it and its unit.
    /// </summary>
    public class MaterialPropertySettings
    {
        public string Name { get; set; }

        public string Range { get; set; }

        public string Property { get; set; }

        public string Unit { get; set; }
    }
}
