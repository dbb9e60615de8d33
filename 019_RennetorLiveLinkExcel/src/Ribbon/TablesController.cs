using System;
using System.Drawing;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;


namespace Rennetor.LiveLink.Excel.Ribbon
{

    /// <summary>
    ///   A controller for the ITableViews
    /// </summary>
    /// <seealso cref="TablesFormSelector" />
    public class TablesController : ITablesFormController, IFormController
    {
        /// <summary>
        ///   The tables
        /// </summary>
        private readonly ITablesView _View;

        /// <summary>
        ///   The command
        /// </summary>
        private readonly ICommand _Command;

        /// <summary>
        /// The settings
        /// </summary>
        private readonly IExcelAddinSettings _Settings = new ExcelAddinSettings();
        

        /// <summary>
        ///   Initializes a new instance of the <see cref="TablesController" /> class.
        /// </summary>
        /// <param name="tables">The tables.</param>
        /// <param name="command">The command.</param>
        /// <exception cref="System.ArgumentNullException">
        ///   tables
        ///   or
        ///   command
        /// </exception>
        public TablesController(ITablesView tables, ICommand command)
        {
            if (tables == null)
            {
                throw new ArgumentNullException("tables");
            }

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _View = tables;
            _Command = command;

            Bind();
        }

        /// <summary>
        ///   Sets the location.
        /// </summary>
        public void SetLocation()
        {
            // A stored location of (-1, -1) means none has been saved yet, so the view keeps its
            // default position.
            Point formPoint = _Settings.DialogLocation;

            if( formPoint.X == -1 && formPoint.Y == -1)
            {
                return;
            }
            // Positions outside the virtual screen, such as on a monitor that is no longer
            // attached, are ignored so the dialog cannot open off-screen.
            if (!SystemInformation.VirtualScreen.Contains(formPoint))
            {
                return;
            }

            _View.FormLocation = formPoint;
        }


        /// <summary>
        ///   Tables the names selected index changed.
        /// </summary>
        public void OnTableNamesSelectedIndexChanged()
        {
           var tableSelector = _Command as TablesFormSelector;
            tableSelector.TableNamesSelected = _View.TableNamesSelected;
            // The size shown must match the newly selected table, so it is fetched again after the
            // selection is stored.
            tableSelector.RetrieveTableSize();
            _View.TableSize = tableSelector.TableSize;
        }

        /// <summary>
        ///   Binds this instance.
        /// </summary>
        public void Bind()
        {
        
            // Assumes the command is a TablesFormSelector; any other type gives null and the next
            // line throws.
            var tableSelector = _Command as TablesFormSelector;
            _View.FormIcon = tableSelector.FormIcon;
            _View.CancelButtonText = tableSelector.CancelButtonText;
            _View.OkButton = tableSelector.OkButton;
            _View.SizeLabel = tableSelector.SizeLabel;
            _View.TableLabel = tableSelector.TableLabel;
            _View.TableNames = tableSelector.TableNames;
            _View.TableNamesSelected = tableSelector.TableNamesSelected;
            _View.FormText = tableSelector.FormText;
            _View.TableSize = tableSelector.TableSize;
        }

        /// <summary>
        ///   Called when Ok clicked.
        /// </summary>
        public void OnOkClick()
        {
            var tableSelector = _Command as TablesFormSelector;
            tableSelector.TableNamesSelected = _View.TableNamesSelected;
        }
    }
}
