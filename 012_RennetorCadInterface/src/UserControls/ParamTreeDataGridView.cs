/*
 * A fixed four-column grid: callers clear it, add one row per parameter with its tick state, and
 * read back the names that are ticked. Only the transfer column can be edited.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Rennetor.CadInterface.UserControls
{
    /// <summary>
    /// The parameter table of the selection dialog: transfer tick, name, unit, value.
    /// </summary>
    public class ParamTreeDataGridView : DataGridView
    {
        public ParamTreeDataGridView()
        {
            // Rows come only from AddParameter, so the table shows exactly the list the caller
            // filled in.
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Columns.Add(new DataGridViewCheckBoxColumn { Name = "Transfer", HeaderText = LocalizationHelper.Localize("Transfer") });
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = LocalizationHelper.Localize("Name"), ReadOnly = true });
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Unit", HeaderText = LocalizationHelper.Localize("Unit"), ReadOnly = true });
            Columns.Add(new DataGridViewTextBoxColumn { Name = "Value", HeaderText = LocalizationHelper.Localize("Value"), ReadOnly = true });
        }

        public void ClearDataList()
        {
            Rows.Clear();
        }

        public void AddParameter(bool transfer, string name, string unit, string value)
        {
            // Values fill the cells by position, so their order must match the column order built
            // in the constructor.
            Rows.Add(transfer, name, unit, value);
        }

        /// <summary>
        /// The names of the ticked rows, in table order.
        /// </summary>
        public List<string> GetSelectedNames()
        {
            List<string> names = new List<string>();
            foreach (DataGridViewRow row in Rows)
            {
                // true.Equals is false for a null or unticked cell, so only a boxed true counts as
                // ticked.
                if (true.Equals(row.Cells["Transfer"].Value))
                {
                    names.Add((string)row.Cells["Name"].Value);
                }
            }
            return names;
        }
    }
}
