/*
 * Exports one of the model's result tables to the active Excel cell. Execute warns and returns
 * when the model has no tables, then opens a table selector and passes the chosen tag to the
 * result action. The constructor requires a non-null builder, model service and settings.
 */
using System;

using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	public class ResultsTable : ICommand
	{
		private readonly IRibbonServiceBuilder _Builder;
		private readonly IExcelActive _Active;
		private IResultAction _ResultAction = null;
		private IDialogService _Dialog = null;
		private readonly IRennetorModelService _RennetorModelService;
		private readonly IExcelAddinSettings _Settings;
		private ITablesFormSelector _TablesFormSelector = null;

		public ResultsTable(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, IExcelAddinSettings settings)
		{
			if (ribbonServiceBuilder == null)
			{
				throw new ArgumentNullException("ribbonServiceBuilder");
			}

			if (rennetorModelService == null)
			{
				throw new ArgumentNullException("rennetorModelService");
			}

			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			// (1) Assign class objects
			_Builder = ribbonServiceBuilder;
			_RennetorModelService = rennetorModelService;
			_Settings = settings;
			_Active = _Builder.CreateExcelActive();
			_ResultAction = _Builder.CreateResultAction();
			_Dialog = _Builder.CreateDialogService();

		}

		public void Execute()
		{
			try
			{
				// (2) Check if any table exist
				if (_RennetorModelService.Model.result().table().size() == 0)
				{
					_Dialog.ShowWarningDialog("No_table_available");
					return;
				}

				// (3) RENNETOR tables selector
				_TablesFormSelector = _Builder.CreateTablesFormSelector(_RennetorModelService);
				_TablesFormSelector.Execute();

				// (4-6) check selection and return if nothing is selected in dialog
				if (!_TablesFormSelector.IsSelected) return;
				// A confirmed dialog with an empty tag ends silently, the same as a cancel, so
				// TableAction only receives a non-empty tag.
				if (string.IsNullOrEmpty(_TablesFormSelector.TableTag)) return;

				// (7) Evaluate Table Action
				_ResultAction.TableAction(_Active.GetActiveCell(), _RennetorModelService, _TablesFormSelector.TableTag);
			}

			// (8) Catch exceptions
			catch (Exception ex)
			{
				// Exceptions from the table count, the dialog or the export are reported through
				// the dialog service.
				_Dialog.ShowErrorDialog(ex);
			}

			finally
			{
				// Ensure disposable object to clean up correctly
				if (_Dialog != null) { _Dialog.Dispose(); _Dialog = null; }
				// The dialog and result action are disposed on the early returns as well, because
				// this finally block runs for them too.
				if (_ResultAction != null) { _ResultAction.Dispose(); _ResultAction = null; }
			}
		}
	}
}
