using MineLia.Data;

namespace Rennetor.NData
{
    /// <summary>
    /// Turns the server's GUI data into the data of the CAD library's controls, which do not know
    /// the server's types.
    /// </summary>
    public static class NDataToExternalDataConverter
    {
        public static StatusBarData ToData(NStatusBar statusBar)
        {
            return new StatusBarData
            {
                ShowConnection = statusBar.ShowConnection,
                ShowMemory = statusBar.ShowMemory,
                ShowProgress = statusBar.ShowProgress,
                ShowProgressViewButton = statusBar.ShowProgressViewButton,
                ShowMouseInfo = statusBar.ShowMouseInfo,
                UpdateClientMemory = statusBar.UpdateClientMemory,
                ServerMemory = statusBar.ServerMemory,
                ServerMemoryTooltip = statusBar.ServerMemoryTooltip,
                ClientString = statusBar.ClientString,
                ServerString = statusBar.ServerString,
            };
        }
    }
}
