namespace Rennetor.NData
{
    /// <summary>
    /// A label whose text is an equation (TeX).
    /// </summary>
    public class NEquationLabel : NLabel
    {
    }
}
