namespace Rennetor.ComAddIn.AddIn.Test
{
    /// <summary>
    /// The steps of a scripted test that a CAD add-in carries out in its CAD program.
    /// </summary>
    public interface ICADTestRunner
    {
        void SaveMenuClick(string mphFilePathIfSaveAsDisplayed);
        void OpenCadFile(string cadFile);
        void CloseCadFile(string cadFile);
        void SaveCadFile(string cadFile);
        void NewRennetorModel();
        void OpenRennetorModel();
        void SelectToolbarButton(string button);
        void ExtractEmbeddedFile(string mphFilePath, string fileName, string saveDataFolder, string extractFolder);
        void OpenMph(string mphFilePath);
        void OpenMphSilent(string mphFilePath, string partPath);
        void SaveMph(string mphFilePath);
        void ExportRenderStats();
        void ExitCad();
    }
}
