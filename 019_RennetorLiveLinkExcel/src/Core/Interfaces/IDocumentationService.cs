/*
 * Opens a named documentation file either locally or online.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IDocumentationService
    {
        void OpenLocalDocumentation(string fileName);

        void OpenOnlineDocumentation(string fileName);
    }
}
