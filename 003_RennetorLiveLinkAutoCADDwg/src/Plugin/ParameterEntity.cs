using Rennetor.LiveLink.AutoCAD.Interfaces;

namespace Rennetor.LiveLink.AutoCAD
{
    /// <summary>A variable of the drawing, with the drawing's length unit.</summary>
    public class ParameterEntity : IParameterEntity
    {
        public ParameterEntity(string name, string unit, double value)
        {
            Name = name;
            RennetorUnit = unit;
            RennetorExpression = value;
        }

        public string Name { get; }
        public string RennetorUnit { get; }
        public double RennetorExpression { get; }
    }
}
