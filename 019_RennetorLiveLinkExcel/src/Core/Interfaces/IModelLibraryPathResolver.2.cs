/*
 * Checks save access for a file path and validates model library paths.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IModelLibraryPathResolver {
        bool IsSaveAccessAllowed(string filePath, bool displayError);
        bool CheckModelLibPath(string filename);
    }
}
