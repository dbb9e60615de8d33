using System;

using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	/// <summary>
	/// Ribbon command that exports particle tracing data, positions, velocities or an expression,
	/// at the active cell.
	/// </summary>
	public class ResultsParticle : ICommand
	{
		private readonly IConstants _Constants;
		private readonly IRibbonServiceBuilder _Builder;
		private readonly IExcelActive _Active;
		private IExcelUtil _ExcelUtil = null;
		private IDialogService _Dialog = null;
		private readonly ILocalisationResolver _Localisation;
		private IResultAction _ResultAction = null;
		private IParticlesSelector _Selector = null;
		private readonly IRennetorModelService _RennetorModelService;

		public ResultsParticle(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService)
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
			_Active = _Builder.CreateExcelActive();
			_ExcelUtil = _Builder.CreateExcelUtil();
			_Dialog = _Builder.CreateDialogService();
			_ResultAction = _Builder.CreateResultAction();
			_Constants = _Builder.CreateConstants();
		}

		public void Execute()
		{
			try
			{
				// (3-5) Check RENNETOR dataset and jump out if false
				if (!_RennetorModelService.HasParticleResultsDataset() || !_RennetorModelService.HasSolvedParticleResults())
				{
					_Dialog.ShowWarningDialog("No_particle_data_set_available");
					return;
				}

				// (6) Get the comments from the selected path
				var comment = _ExcelUtil.GetComment(_Active.GetActiveCell());

				// (7) Get the wrapper object 
				IDialogProperties properties = new DialogProperties(_Constants.PropertiesParticle);

				// (8-10) check comments in excel sheet
				if (!string.IsNullOrEmpty(comment))
				{
					// Only comments carrying this marker are parsed as saved particle options;
					// other comments leave the defaults.
					if (comment.Contains("RENNETOR Particle"))
					{
						properties.SetFromString(comment);
					}
				}

				// (11) Get RENNETOR Datasets
				var dataSets = _RennetorModelService.GetParticleResultsDatasetTags();

				// (12) Initialize Dialog, declare the explicit IParticlesSelector object
				_Selector = _Builder.CreateParticlesSelector(properties, _RennetorModelService, dataSets);
				_Selector.Execute();

				// (13-14) Check selection and jump out if not selected
				if (!_Selector.IsSelected) return;
				if (_Selector.ParticlesTotal == 0)
				{
					_Dialog.ShowWarningDialog("No_solution_data_available");
					return;
				}

				// (15-18) Check if not position and velocity are checked and expression is empty or Particle times are not selected
				if ((!_Selector.PositionChecked && !_Selector.VelocityChecked && string.IsNullOrEmpty(_Selector.Expression)) || (_Selector.ShowParticleTimes && _Selector.SelectedParticleTimes.Length <= 0))
				{
					var title = _Localisation.Localize("Particle_tracing");
					var cap = _Localisation.LocalizeError("Nothing_to_do");
					_Dialog.ShowMessageBox(string.Format("{0}: {1}", title, cap), "RENNETOR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				// (19) declare position and velocity variables
				var isPositionFloat = _Selector.PositionChecked ? 1 : 0;
				var isVelocityFloat = _Selector.VelocityChecked ? 1 : 0;

				// (20) set upper limit as total particles
				int particleEvaluationLimit;
				var upperLimit = _Selector.ParticlesTotal;
				// (21) check upper limit string argument within the integer bounds, otherwise upperlimit would be in string
				if (Int32.TryParse(_Selector.ParticlesEvaluationLimit, out particleEvaluationLimit))
				{
					upperLimit = particleEvaluationLimit;
				}

				// (22) Assign Expression
				var expression = _Selector.Expression;
				// (23) Get dataset list from the dialog
				var selectedDataSet = _Selector.DataSets[_Selector.DataSetSelected];
				// (24) copy the slected particle time as a whole string array
				var timeStr = string.Join(" ", _Selector.SelectedParticleTimes);

				// (25) Evaluate Action
				_ResultAction.ParticleAction(_Active.GetActiveCell(), _RennetorModelService, selectedDataSet, isPositionFloat, isVelocityFloat, expression, upperLimit, timeStr);
			}

			// (26) Catch exceptions
			catch (Exception ex)
			{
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
