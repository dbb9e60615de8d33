/*
 * Returns a tag string built from a root and the existing material tags.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IMaterialsHelper  {
        string UniqueTag(string root, string[] materialtags);
    }
}
