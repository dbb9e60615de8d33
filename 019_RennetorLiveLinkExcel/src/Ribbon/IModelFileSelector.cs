/*
 * Takes a filename and returns a model filename as a string.
 */
namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface IModelFileSelector
    {
        string GetModelFilename(string filename);
    }
}
