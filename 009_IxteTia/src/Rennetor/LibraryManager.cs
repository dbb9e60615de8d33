using System.IO;

namespace Rennetor
{
    /// <summary>
    /// The applications library: each product's folder holds its models in category folders,
    /// and its applications in the app catalog folder.
    /// </summary>
    public static class LibraryManager
    {
        /// <summary>
        /// The app catalog's folder in a product's library, with the separator before it (a name
        /// that the applications roots, ".../applications", don't hold).
        /// </summary>
        public static readonly string APP_CATALOG = Path.DirectorySeparatorChar + "apps";
    }
}
