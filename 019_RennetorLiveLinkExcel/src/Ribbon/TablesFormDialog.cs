/*
 * Table picker contracts. The controller handles placement, table-name changes and OK. The command
 * yields a table tag and IsSelected and has parameterless methods that retrieve size and data set.
 * The view shows table names with a selected index, a size text and a settable form location.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using System.Drawing;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public interface ITablesFormController : IFormController
    {
        void SetLocation();

        void OnTableNamesSelectedIndexChanged();

        void OnOkClick();
    }

    public interface ITablesFormSelector : ICommand
    {
        string TableTag { get; }

        bool IsSelected { get; }

        void RetrieveTableSize();

        void RetrieveTablesDataSet();
    }

    public interface ITablesView
    {
        string FormText { get; set; }
        string TableLabel { get; set; }
        string SizeLabel { get; set; }
        string OkButton { get; set; }
        string CancelButtonText { get; set; }
        Icon FormIcon { get; set; }
        Point FormLocation { get; set; }
        string[] TableNames { get; set; }
        /// <summary>
        /// A position in TableNames, meaningful only within that array's bounds.
        /// </summary>
        int TableNamesSelected { get; set; }
        string TableSize { get; set; }
    }
}
