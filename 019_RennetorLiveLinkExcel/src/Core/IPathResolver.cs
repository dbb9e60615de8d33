/*
 * Declares a single lookup that returns the documentation root path.
 */
namespace Rennetor.LiveLink.Excel.Core
{
    public interface IPathResolver
    {
        string GetDocumentationRoot();
    }
}
