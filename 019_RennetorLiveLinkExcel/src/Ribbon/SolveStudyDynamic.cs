using System;
using Rennetor.LiveLink.Excel.Core.Util;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	// ---------------------------------------------------------------
	// Class "SolveStudyDynamic"
	// ---------------------------------------------------------------

	/// <summary>
	/// Implements the  <see cref="Rennetor.LiveLink.Excel.Core.Interfaces.ICommand"/> interface to solve for the selected study either respectively
	/// standart or sweep values. 
	/// </summary>
	public class SolveStudyDynamic : ICommand
	{
		// -- Fields --
		readonly IExcelAddinSettings _Settings;

		/// <summary>
		/// Stores the <see cref="IRibbonServiceBuilder "/> object, which resolve the dependencies.
		/// </summary>      
		readonly IRibbonServiceBuilder _Builder;

		/// <summary>
		/// Stores the <see cref="ILocalisationResolver"/> object, which represent the localisation resolver.
		/// </summary>     
		readonly ILocalisationResolver _Localisation;

		/// <summary>
		/// Stores the <see cref="ILiveLinkRibbon"/> object, which represent the RENNETOR Excel Add-In ribbon.
		/// </summary>      
		readonly ILiveLinkRibbon _Ribbon;

		/// <summary>
		/// Stores the <see cref="IExcelUtil"/> object, which represent the util to work with excels utilities and sheets.
		/// </summary>     
		IExcelUtil _ExcelUtil;

		/// <summary>
		/// Stores the <see cref="ISolveModel"/> object, which represent the solve for the model.
		/// </summary>   
		readonly ISolveModel _SolveModel;

		/// <summary>
		/// Stores the name of the selected study item.
		/// </summary>     
		readonly string _Tag;

		/// <summary>
		/// Stores the <see cref="IDialogService"/> object, which represent dialog message service between the user interface and Excel.
		/// </summary>  
		IDialogService _Dialog;

		/// <summary>
		/// Stores the <see cref="IRennetorModelService"/> object, which represent service related to RENNETOR model.
		/// </summary>
		readonly IRennetorModelService _RennetorModelService;

		// -- Constructors --

		/// <summary>
		/// Initializes a new instance of the <see cref="SolveStudyDynamic"/> class, uses a <see cref="IRibbonServiceBuilder"/> to resolve dependencies, an <see cref="ILiveLinkRibbon"/> as ribbon object, a string value for control tag as constructor arguments.
		/// </summary>
		/// <param name="ribbonServiceBuilder">A <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> object.</param>
		/// <param name="rennetorModelService">A <see cref="IRennetorModelService"/> object.</param>
		/// <param name="ribbon">A <see cref="Rennetor.LiveLink.Excel.Ribbon.ILiveLinkRibbon"/> object, which represent the ribbon.</param>
		/// <param name="controlTag">A string value as control tag id.</param>
		/// <param name="settings">A <see cref="IExcelAddinSettings"/> object</param>
		/// <exception cref="System.ArgumentNullException">Thrown if ribbonServiceBuilder or rennetorModelService or settings is null.</exception>
		/// <exception cref="System.ArgumentException">Thrown if controlTag is null.</exception>
		public SolveStudyDynamic(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, ILiveLinkRibbon ribbon, string controlTag, IExcelAddinSettings settings)
		{
			if (ribbonServiceBuilder == null)
			{
				throw new ArgumentNullException("ribbonServiceBuilder");
			}

			if (rennetorModelService == null)
			{
				throw new ArgumentNullException("rennetorModelService");
			}

			if (ribbon == null)
			{
				throw new ArgumentNullException("ribbon");
			}

			// Empty strings are rejected along with null, since the tag names the study to solve.
			if (String.IsNullOrEmpty(controlTag))
			{
				throw new ArgumentNullException("controlTag");
			}

			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}

			_Builder = ribbonServiceBuilder; 
			_RennetorModelService = rennetorModelService;
			_Ribbon = ribbon;
			_Tag = controlTag;
			_Settings = settings;

			_Localisation = _Builder.CreateLocalisationResolver();
			_ExcelUtil = _Builder.CreateExcelUtil();
			_Dialog = _Builder.CreateDialogService();
			_SolveModel = new SolveModel(_Builder, _Ribbon, _RennetorModelService, _Settings);
		}

		/// <summary>
		/// Executes the solving for selected study.
		/// </summary>      
		/// <exception cref="Rennetor.LiveLink.Excel.Core.Util.InsertParameterNamesException">Thrown if insertion of parameter names fails.</exception>
		/// <exception cref="System.ArgumentNullException">Thrown if comsolmodel or result is null.</exception>
		/// <exception cref="System.ArgumentNullException">Thrown if one of required columns does not exist.</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if number of columns is less than 1 or number of required columns are selected (value, unit, description and type).</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if java libraries cannot be found.</exception>
		/// <exception cref="System.Exception">Thrown if unknown exception.</exception>
		public void Execute()
		{
			try
			{
				_ExcelUtil.SetStatus("Computing");
				// Alerts stay off during the solve, so Excel prompts cannot block it; they are
				// turned back on in both the catch and the finally.
				_Settings.DisplayAlerts = false;
				// The tag chosen at construction selects the study; the second argument is always
				// true from this command.
				_SolveModel.Solve(_Tag, true);
			}
			catch (Exception e)
			{
				// Alerts are restored before the error dialog is shown, so the dialog itself is
				// not suppressed.
				_Settings.DisplayAlerts = true;
				_Dialog.ShowErrorDialog(e);
			}
			finally
			{
				// Runs on every path, so a failed solve never leaves alerts off or the "Computing"
				// status shown.
				_Settings.DisplayAlerts = true;
				_ExcelUtil.ClearStatus();
				if (_Dialog != null)
				{
					_Dialog.Dispose();
					_Dialog = null;
				}
				// The Excel utilities are disposed after the first run, so each ribbon click needs
				// a new instance.
				if (_ExcelUtil != null)
				{
					_ExcelUtil.Dispose();
					_ExcelUtil = null;
				}
			}
		}
	}
}
