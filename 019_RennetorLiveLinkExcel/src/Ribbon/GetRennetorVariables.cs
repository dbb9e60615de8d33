using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Writes the variables of the named variable nodes (all, or the extern ones) at the active cell.
    /// </summary>
    public class GetRennetorVariables : ICommand
    {
        private readonly VariablesExtractor _Extractor;
        private readonly bool _OnlyExtern;
        private readonly string[] _Tags;

        public GetRennetorVariables(IRibbonServiceBuilder builder, IRennetorModelService rennetorModelService, bool onlyExtern, IExcelAddinSettings settings, string[] tags)
        {
            _Extractor = new VariablesExtractor(builder, settings, rennetorModelService);
            _OnlyExtern = onlyExtern;
            _Tags = tags;
        }

        public void Execute()
        {
            _Extractor.GetVariables(_OnlyExtern, _Tags);
        }
    }
}
