using System;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	/// <summary>
	/// Implements the <see cref="Rennetor.LiveLink.Excel.Core.Interfaces.ICommand"/> interface to update parameters used for model variables.
	/// </summary>
	public class SolverUpdate : ICommand
	{
		// -- Fields --

		/// <summary>
		/// Stores the utilities builder
		/// </summary>
		readonly IRibbonServiceBuilder _Builder;
		
		/// <summary>
		/// Stores the <see cref="IExcelUtil"/> to make worksheet operations
		/// </summary>
		IExcelUtil _ExcelUtil;

		/// <summary>
		/// Stores the <see cref="IExcelRangeUtil"/> to make range operations
		/// </summary>  
		readonly IExcelRangeUtil _ExcelRangeUtil;

		/// <summary>
		/// Stores the <see cref="ILocalisationResolver"/> to translate error strings
		/// </summary>    
		readonly ILocalisationResolver _Localisation;

		/// <summary>
		/// Stores the <see cref="IRennetorModelService"/> to get access to model
		/// </summary>  
		readonly IRennetorModelService _RennetorModelService;

		/// <summary>
		/// Stores the <see cref="IExcelActive"/> to get the active sheet and cell
		/// </summary>  
		readonly IExcelActive _Active;

		/// <summary>
		/// Stores the <see cref="IDialogService"/> to show dialog messages
		/// </summary>  
		IDialogService _Dialog;

		/// <summary>
		/// Stores the <see cref="IModelUpdateService"/> to update variables from model
		/// </summary>  
		readonly IModelUpdateService _ModelUpdate;

		/// <summary>
		/// Stores the <see cref="IParameterTable"/> to get parameters
		/// </summary>  
		readonly IParameterTable _ParameterTable;

		/// <summary>
		/// Stores the <see cref="IExcelAddinSettings"/>
		/// </summary>  
		readonly IExcelAddinSettings _Settings;

		// -- Constructors --

		/// <summary>
		/// Initializes a new instance of the <see cref="SolverUpdate"/> class, uses a <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> to resolve dependencies.
		/// </summary>
		/// <param name="ribbonServiceBuilder">A <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> object.</param>
		/// <param name="rennetorModelService">A <see cref="IRennetorModelService"/> object</param>
		/// <param name="settings">A <see cref="IExcelAddinSettings"/> object</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="ribbonServiceBuilder">ribbonServiceBuilder</paramref> is null</exception>
		public SolverUpdate(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, IExcelAddinSettings settings)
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

			_Builder = ribbonServiceBuilder;
			_RennetorModelService = rennetorModelService;
			_Settings = settings;

			_ExcelUtil = _Builder.CreateExcelUtil();
			_Localisation = _Builder.CreateLocalisationResolver();
			_Active = _Builder.CreateExcelActive();
			_Dialog = _Builder.CreateDialogService();
			_ExcelRangeUtil = _Builder.CreateExcelRangeUtil();
			_ParameterTable = _Builder.CreateParameterTable();
			// Frames and split value are read from the settings once, here; later changes to those
			// settings are not seen by this service.
			_ModelUpdate = _Builder.CreateModelUpdateService(_RennetorModelService, _Settings.Frames, _Settings.SplitValue, false);
		}

		/// <summary>
		/// Updates the values and frames of the current cell.
		/// </summary>
		public void Execute()
		{
			try
			{
				// Only the active cell is updated; SolverUpdateAll covers every linked cell on the
				// sheet.
				var c = _Active.GetActiveCell();

				ModelUpdateUtil.UpdateAndRetrieveValues(
					_Builder.Globals.ThisAddIn.Application,
					c,
					_Active.GetActiveSheet(),
					_Settings,
					_ExcelRangeUtil,
					_Builder,
					_ParameterTable,
					_ExcelUtil,
					_Localisation
				);
			}
			catch (Exception e)
			{
				// Any failure, whether from Excel or the model, is shown to the user rather than
				// thrown back to the ribbon.
				_Dialog.ShowErrorDialog(e);
			}
			finally
			{
				// The dialog service is disposed and set to null after the first run, so a second
				// Execute on the same instance reaches the catch with a null _Dialog.
				if (_Dialog != null)
				{
					_Dialog.Dispose();
					_Dialog = null;
				}
			}
		}

	}
}
