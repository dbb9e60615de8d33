/*
 * Keys model services by string tag: Create and Load return a service for a tag, Model looks one
 * up, ModelFileName and ModelName describe it, Tags lists the tags and Remove drops one. Connect
 * and Disconnect manage the server session, and the Connect overloads add credentials, which may
 * be passed as an already hashed password.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    /// <summary>
    /// Helper class used to load and remove models.
    /// </summary>
    public interface IModelUtil
    {
        IRennetorModelService Model(string modeltag);
        string ModelFileName(string tag);
        string ModelName(string tag);
        string[] Tags();
        void Connect(string host, int port);
        void Connect(string host, int port, string user, string passWord);

        void Connect(string host, int port, string user, string passWord,
        bool passWordIsHashed);

        void Disconnect();
        IRennetorModelService Create(string tag);
        IRennetorModelService Load(string modelTag, string fileName);
        void ShowProgress(bool progress);
        void ShowProgress(string fileName);

        void ServerDisplay(string message);

        void Remove(string tag);
    }
}
