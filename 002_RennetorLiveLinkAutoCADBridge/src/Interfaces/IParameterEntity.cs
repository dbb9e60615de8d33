namespace Rennetor.LiveLink.AutoCAD.Interfaces
{
    /// <summary>A parameter of the drawing as the simulation side sees it.</summary>
    public interface IParameterEntity
    {
        string Name { get; }
        string RennetorUnit { get; }
        double RennetorExpression { get; }
    }
}
