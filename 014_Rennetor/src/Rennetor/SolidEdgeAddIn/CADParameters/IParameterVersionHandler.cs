namespace Rennetor.SolidEdgeAddIn.CADParameters
{
    /// <summary>
    /// Lets the LiveLink versions loaded side by side share one parameter list handler: the
    /// active version hands its handler to the others.
    /// </summary>
    public interface IParameterVersionHandler
    {
        void SetActiveParameterListHandler(object activeParameterListHandler);

        object GetParameterListHandler();
    }
}
