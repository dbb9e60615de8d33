using System.Collections.ObjectModel;

namespace IxteTia.Controls
{
    /// <summary>
    /// A node of a tree model that holds tree items: a tree item, or the tree model at the top
    /// (which has no parent).
    /// </summary>
    public interface ITreeViewItemModelContainer
    {
        ITreeViewItemModelContainer Parent { get; }

        /// <summary>
        /// The index among the parent's children.
        /// </summary>
        int Position { get; }

        ObservableCollection<TreeViewItemModel> Children { get; }
    }
}
