/*
 * Writes derived values for the active Excel cell from a ribbon command. Execute first requires
 * solution data and at least one numerical tag, and shows a warning and returns if either is
 * missing. It then builds dialog properties from the PropertiesDerived defaults, overlays them
 * from the active cell's comment when that comment carries the derived-values marker, and opens a
 * selector over the model's names. Only a confirmed selection reaches the result action, which
 * gets the chosen tag. Any exception becomes an error dialog, and the finally block disposes the
 * dialog, Excel utility and result action services.
 */
using System;
using System.Linq;

using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

using VelteLix;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	public class ResultsDerived : ICommand
	{
		private readonly IConstants _Constants;
		private readonly IRibbonServiceBuilder _Builder;
		private readonly IRennetorModelService _RennetorModelService;
		private readonly ILocalisationResolver _Localisation;
		private IDialogService _Dialog = null;
		private IExcelUtil _ExcelUtil = null;
		private readonly IExcelActive _Active;
		private IResultAction _ResultAction = null;
		private IDerivedValuesSelector _Selector = null;
		private string[] _NamesList = null;
		/// <summary>
		/// Holds the names fetched by the latest Execute; it stays null until Execute gets past
		/// both availability checks.
		/// </summary>
		public string[] NamesList { get { return _NamesList; } }

		public ResultsDerived(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService)
		{
			if (ribbonServiceBuilder == null)
			{
				throw new ArgumentNullException("ribbonServiceBuilder");
			}

			if (rennetorModelService == null)
			{
				throw new ArgumentNullException("rennetorModelService");
			}

			// (1) Assign class objects
			_Builder = ribbonServiceBuilder;
			_RennetorModelService = rennetorModelService;
			_Localisation = _Builder.CreateLocalisationResolver();
			_Dialog = _Builder.CreateDialogService();
			_ExcelUtil = _Builder.CreateExcelUtil();
			_Active = _Builder.CreateExcelActive();
			_ResultAction = _Builder.CreateResultAction();
			_Constants = _Builder.CreateConstants();
		}


		public void Execute()
		{
			try
			{
				// (2) Check dataset chosen for results view
				if (!_RennetorModelService.AnySolutionData(false))
				{
					_Dialog.ShowWarningDialog("No_solution_data_available");
					return;
				}

				// (3-4) Check derived values operations
				if (_RennetorModelService.NumericalTagsCount() == 0)
				{
					_Dialog.ShowWarningDialog("No_derived_values_operation_defined");
					return;
				}

				// (5) Get the comments from the selected path
				var comment = _ExcelUtil.GetComment(_Active.GetActiveCell());

				// (6) Get the wrapper object from ribbon service
				IDialogProperties properties = new DialogProperties(_Constants.PropertiesDerived);

				// (7-9) check comments in excel sheet
				if (!string.IsNullOrEmpty(comment))
				{
					// Only a comment holding this marker overrides the defaults, so any other
					// comment on the cell leaves the PropertiesDerived values in place.
					if (comment.Contains("RENNETOR DerivedValues"))
					{
						properties.SetFromString(comment);
					}
				}

				// (10) Assign names list
				_NamesList = _RennetorModelService.GetNames();

				// (11) Create derived value selector
				_Selector = _Builder.CreateDerivedValuesSelector(properties, _NamesList, _RennetorModelService);
				_Selector.Execute();

				// (12-13) Check selection; if yes, evaluate derived values and show in excel
				if (!_Selector.IsSelected) return;
				// The tag comes from the selector's own DialogProperties after the dialog closes.
				var tag = _Selector.DialogProperties.GetString("tag");
				_ResultAction.DerivedAction(_Active.GetActiveCell(), _RennetorModelService, tag);
			}

			// (14) Catch exceptions
			catch (Exception ex)
			{
				// Failures in the checks, the dialog or the evaluation end here instead of
				// escaping the ribbon command.
				_Dialog.ShowErrorDialog(ex);
			}

			finally
			{
				// Ensure disposable object to clean up correctly
				if (_Dialog != null) { _Dialog.Dispose(); _Dialog = null; }
				if (_ExcelUtil != null) { _ExcelUtil.Dispose(); _ExcelUtil = null; }
				if (_ResultAction != null) { _ResultAction.Dispose(); _ResultAction = null; }
			}
		}

	}
}
