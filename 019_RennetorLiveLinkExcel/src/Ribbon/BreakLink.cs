using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Services;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Removes the LiveLink comments and named ranges from the selected cells; their values stay.
    /// </summary>
    public class BreakLink : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;

        public BreakLink(IRibbonServiceBuilder builder)
        {
            _Builder = builder;
        }

        public void Execute()
        {
            var selection = _Builder.CreateExcelActive().GetActiveSelection();
            var service = new BreakLinkService(_Builder);
            service.ClearNamedRange(selection);
            service.ClearComment(selection);
        }
    }
}
