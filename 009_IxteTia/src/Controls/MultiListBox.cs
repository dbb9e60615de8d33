/*
 * ItemModel holds a name, tag and description. MultiListBox makes the protected
 * ListBox.SetSelectedItems callable from outside.
 */
namespace IxteTia.Controls
{
    public class ItemModel
    {
        public ItemModel(string name, string tag, string descr)
        {
            Name = name;
            Tag = tag;
            Description = descr;
        }

        public string Name { get; set; }
        public string Tag { get; set; }
        public string Description { get; set; }
    }

    public class MultiListBox : System.Windows.Controls.ListBox
    {
        public void SelectItems(System.Collections.IEnumerable items)
        {
            // The bool result, which tells whether the selection was applied, is dropped.
            this.SetSelectedItems(items);
        }
    }
}
