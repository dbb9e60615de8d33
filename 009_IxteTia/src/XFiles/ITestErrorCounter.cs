namespace IxteTia.XFiles
{
    /// <summary>
    /// Counts the errors of one played X file; XInfo reads the count once the file has been played.
    /// </summary>
    public interface ITestErrorCounter
    {
        int GetErrorCount();
    }
}
