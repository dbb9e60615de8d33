namespace Rennetor.CadInterface
{
    /// <summary>
    /// Long parameter names carry the document they belong to: "d0.Part1.ipt".
    /// </summary>
    public interface IParameterNameResolver
    {
        bool IsTopLevelDocumentParameter(string activeDocName, string parameterName);

        bool IsLongParameterName(string parameterName);

        string ExtractDocumentName(string longParameterName);

        string ExtractShortParameterName(string longParameterName);
    }
}
