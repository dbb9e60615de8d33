using System.Windows.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// The model builder's tree: a multi-tree view of the model, in a control of its own.
    /// </summary>
    public class ModelTree : ContentControl
    {
        public ModelTree(MultiTreeView tree)
        {
            Tree = tree;
            Content = tree;
            Focusable = false;
        }

        public MultiTreeView Tree { get; private set; }
    }
}
