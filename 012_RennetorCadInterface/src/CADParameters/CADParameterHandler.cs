namespace Rennetor.CadInterface.CADParameters
{
    /// <summary>
    /// Base of a CAD link's parameter handler: the parameters it hands to the simulation side.
    /// </summary>
    public abstract class CADParameterHandler
    {
        /// <summary>
        /// A parameter as the simulation side gets it: name, unit and value ("ul" for no unit).
        /// </summary>
        public class ParameterWrapper
        {
            public string Name { get; set; }
            public string Unit { get; set; }
            public string Value { get; set; }
        }
    }
}
