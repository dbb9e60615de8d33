namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    /// <summary>
    /// Resolves the filename (full path).
    /// Returns filename from range and search the range for a possible comment containing the filename.
    /// </summary>
    public interface IFileNameCommentResolver {
        /// <summary>
        /// Tells whether a model cell was found while the filename was being resolved.
        /// </summary>
        bool ModelCellFound { get; }
        string GetFilenameFromComment();
    }
}
