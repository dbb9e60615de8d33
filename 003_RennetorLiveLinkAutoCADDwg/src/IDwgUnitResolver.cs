namespace Rennetor.LiveLink.AutoCAD.Dwg
{
    public interface IDwgUnitResolver
    {
        /// <returns>the active drawing's length unit, or "undefined"</returns>
        string GetAutoCadLinearUnit();
    }
}
