namespace IxteTia.Controls
{
    /// <summary>
    /// A cell holding a value as text (a boolean cell holds "True" or "False").
    /// </summary>
    public class TableCellDataModel : TableCellModel
    {
        private string data;

        public TableCellDataModel(string data, bool editable)
        {
            this.data = data;
            IsEditable = editable;
        }

        public string Data
        {
            get { return data; }
            set
            {
                if (data != value)
                {
                    data = value;
                    FirePropertyChanged("Data");
                }
            }
        }

        public override string ToString()
        {
            return data;
        }
    }
}
