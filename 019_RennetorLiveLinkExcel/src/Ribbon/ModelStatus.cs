using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Reads the model and server status again for the backstage.
    /// </summary>
    public class ModelStatus : ICommand
    {
        private readonly ILiveLinkRibbon _Ribbon;

        public ModelStatus(ILiveLinkRibbon ribbon)
        {
            _Ribbon = ribbon;
        }

        public void Execute()
        {
            _Ribbon.RefreshBackstageModelStatus();
        }
    }
}
