using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	// ---------------------------------------------------------------
	// Class "Sweepcontroller"
	// ---------------------------------------------------------------

	/// <summary>
	/// Implements the <see cref="ISweepController"/> interface
	/// </summary>
	public class SweepController : ISweepController, IFormController
	{
		// -- Fields --

		/// <summary>
		/// Stores the <see cref="ISweepView"/> object, which represent the sweep view
		/// </summary>
		readonly ISweepView _View;

		/// <summary>
		/// Stores the <see cref="ICommand"/> object, which represent the command to be executed in the <see cref="ISweepController"/>
		/// </summary>
		readonly ICommand _Commmand;

		/// <summary>
		/// Initializes a new instance of the <see cref= "SweepController"/> class, uses a provided <see cref="Rennetor.LiveLink.Excel.Ribbon.ISweepView"/> and <see cref="Rennetor.LiveLink.Excel.Core.Interfaces.ICommand"/> object to bind
		/// action between the user interface and command control.
		/// </summary>
		/// <param name="view">A <see cref="ISweepView"/> object.</param>
		/// <param name="command">A <see cref="ICommand"/> object.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="view">view</paramref> is null</exception>        
		public SweepController(ISweepView view, ICommand command)
		{
			if (view == null)
			{
				throw new ArgumentNullException("sweepview");
			}

			if (command == null)
			{
				throw new ArgumentNullException("command");
			}

			_View = view;
			_Commmand = command;

			Bind();
		}

		/// <summary>
		/// Binds the view with the controller.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown if view is null.</exception>
		/// <exception cref="System.ArgumentException">Abstract model tags are not unique or missing.</exception>
		/// <exception cref="Rennetor.LiveLink.Excel.Core.Util.ExtractParameterNamesException">Thrown if extraction of the parameter names fails.</exception>
		/// <exception cref="System.Exception">Unknown exception.</exception>
		public void Bind()
		{
			// The command is cast to SolverSweep, so this controller only works with a
			// SolverSweep; any other ICommand gives null here and the first property access
			// throws.
			var command = _Commmand as SolverSweep;

			// Copies every label, list and header from the command into the view; the view holds
			// no defaults of its own, so a property skipped here stays unset on the form.
			_View.Title = command.Title;
			_View.StudyLabel = command.StudyLabel;
			_View.ExportButton = command.ExportButton;
			_View.OkButton = command.OkButton;
			_View.CancelButtonText = command.CancelButtonText;
			_View.FormIcon = command.FormIcon;
			_View.StudyComboBox = command.StudyComboBox;
			_View.StudyComboBoxSelected = command.StudyComboBoxSelected;
			_View.SweepDataList = command.SweepDataList;
			_View.ParameterNameDataColumnHeader = command.ParameterNameDataColumnHeader;
			_View.ParameterValueListDataColumnHeader = command.ParameterValueListDataColumnHeader;
			_View.RangeDataColumnHeader = command.RangeDataColumnHeader;
			_View.SweepTypeDataColumnHeader = command.SweepTypeDataColumnHeader;
		}

		/// <summary>
		/// Action when a study is seleceted in a combobox.
		/// </summary>      
		public void OnStudyComboBoxSelectedIndexChanged()
		{
			var command = _Commmand as SolverSweep;

			// The selected study and row count must reach the command before UpdateTable, which
			// reads them to rebuild the sweep list.
			command.StudyComboBoxSelected = _View.StudyComboBoxSelected;
			command.DataGridViewRowCount = _View.DataGridViewRowCount;

			command.UpdateTable(false);
			// The old list is cleared before the new one is assigned; a null list on first
			// selection is skipped.
			if (_View.SweepDataList != null)
			{ 
				_View.SweepDataList.Clear();
			}
			// The view is given the list rebuilt by UpdateTable, so the grid shows rows for the
			// newly selected study.
			_View.SweepDataList = command.SweepDataList;
		}

		/// <summary>
		/// Action when update button in clicked.
		/// </summary>
		/// <exception cref="System.Exception">Unknown Exception.</exception>
		/// <exception cref="System.ArgumentNullException">Selected study cannot be null.</exception>
		/// <exception cref="System.ArgumentException">Tag is null or empty.</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">Row count cannot be larger than the length of the array.</exception>
		/// <exception cref="Rennetor.LiveLink.Excel.Core.Util.InsertParameterNamesException">Thrown if insertion of parameter names fails.</exception>
		public void OnUpdateButtonClick()
		{
			var command = _Commmand as SolverSweep;

			// The row count is pushed first because UpdateSweepParameters reads it from the
			// command, not from the view.
			command.DataGridViewRowCount = _View.DataGridViewRowCount;
			command.UpdateSweepParameters();
		}

		/// <summary>
		/// Action on the cliked export button.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Cannot add a worksheet.</exception>
		/// <exception cref="System.ArgumentException">Value cannot be an empty string. (Parameter 'value')</exception>
		/// <exception cref="System.ArgumentNullException">Value cannot be null. (Parameter 'value')</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">Number of added rows cannot be less than 0 or greater than 1048576.</exception>
		/// <exception cref="System.Exception">Unknown exception.</exception>
		/// <exception cref="System.ArgumentNullException">Thrown if c in null.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown when a COM call fails.</exception>
		public void OnExportButtonClick()
		{
			var command = _Commmand as SolverSweep;

			// The grid's list and row count are copied back before Export, so edits made in the
			// view are the ones written out.
			command.SweepDataList = _View.SweepDataList;
			command.DataGridViewRowCount = _View.DataGridViewRowCount;
			command.Export();
		}
	}
}
