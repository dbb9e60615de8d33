/*
 * Declares lookups for the installation root, the executable, full file paths, the documentation
 * root, assembly locations and a debug code.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IRennetorPathResolver
    {
        string GetRennetorPath();
        string GetExe(string comsolpath);
        string GetFullPath(string filename);
        string GetExeFromRegistry();
        string GetDocumentationRoot();
        string GetAssemblyPathByName();
        string GetCurrentAssemblyPath();
       

        string GetDebugCode();
        string GetRennetorPathByCurrentAssembly();
    }
}
