/*
 * Exposes an engine's host and its port, both as strings.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IAPIEngine
    {
        string Host();
        string Port();
    }
}
