using System;
using System.Diagnostics;
using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Util;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	/// <summary>
	/// Implements the <see cref="Rennetor.LiveLink.Excel.Core.Interfaces.ICommand"/> interface to update parameters used for model variables.
	/// </summary>
	public class SolverUpdateAll : ICommand
	{
		// -- Fields --

		/// <summary>
		/// Stores the utilities builder
		/// </summary>
		readonly IRibbonServiceBuilder _Builder;
		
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
		/// Stores the <see cref="IExcelUtil"/> to make worksheet operations
		/// </summary>
		IExcelUtil _ExcelUtil;
		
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
		/// Stores the <see cref="IPropertiesUtil"/> to handle cell Property
		/// </summary> 
		readonly IPropertiesUtil _PropertiesUtil;

		/// <summary>
		/// Stores the <see cref="IExcelAddinSettings"/>
		/// </summary>  
		readonly IExcelAddinSettings _Settings;

		// -- Constructors --

		/// <summary>
		/// Initializes a new instance of the <see cref="SolverUpdateAll"/> class, uses a <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> to resolve dependencies.
		/// </summary>
		/// <param name="ribbonServiceBuilder">A <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> object.</param>
		/// <param name="rennetorModelService">A <see cref="IRennetorModelService"/> object</param>
		/// <param name="settings">A <see cref="IExcelAddinSettings"/> object</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="ribbonServiceBuilder">ribbonServiceBuilder</paramref> is null</exception>
		public SolverUpdateAll(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, IExcelAddinSettings settings)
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

			_Localisation = _Builder.CreateLocalisationResolver();
			_ExcelUtil = _Builder.CreateExcelUtil();
			_Dialog = _Builder.CreateDialogService();
			_PropertiesUtil = _Builder.CreatePropertyUtil();
			_Active = _Builder.CreateExcelActive();
			_ExcelRangeUtil = _Builder.CreateExcelRangeUtil();
			_ParameterTable = _Builder.CreateParameterTable();
			_ModelUpdate = _Builder.CreateModelUpdateService(_RennetorModelService, _Settings.Frames, _Settings.SplitValue, false);
		}

		/// <summary>
		/// Updates the values and frames of all cells with parameters.
		/// </summary>
		public void Execute()
		{
			// Both values are declared outside the try so the catch can tell which cell failed.
			Microsoft.Office.Interop.Excel.Range[] cells = null;
			int c = 0;
			try
			{
				var ws = _Active.GetOrAddActiveSheet();
				cells = _ExcelUtil.GetLinkCells(ws);
				Debug.WriteLine("Update All");
				_ExcelUtil.SetStatus("Updating");

				// Cells are updated one by one; the first exception stops the loop and the
				// remaining cells keep their old values.
				for (c = 0; c < cells.Length; c++)
				{
					Debug.WriteLine(c);
					Debug.WriteLine(cells[c].get_Address(false,false,XlReferenceStyle.xlA1));

					ModelUpdateUtil.UpdateAndRetrieveValues(
						_Builder.Globals.ThisAddIn.Application,
						cells[c],
						ws,
						_Settings,
						_ExcelRangeUtil,
						_Builder,
						_ParameterTable,
						_ExcelUtil,
						_Localisation
					);
				}
				Debug.WriteLine("Done");
			}
			catch (Exception e)
			{
				// With no cell list, or an index past the end, the failure did not come from a
				// single cell, so only the plain error is shown.
				if (cells == null || c >= cells.Length)
				{
					_Dialog.ShowErrorDialog(e);
					return;
				}

				// The failing cell's comment holds its name and kind; these fill "#0" in the
				// localized message and the A1 address fills "#1", for example "p1 parameter" and
				// "B4".
				_PropertiesUtil.Property = _ExcelUtil.GetComment(cells[c]);
				var additional = _Localisation.LocalizeError("Error_when_updating")
					.Replace("#0", String.Format("{0} {1}", _PropertiesUtil.GetName(), _PropertiesUtil.GetKind()))
					.Replace("#1", cells[c].get_Address(false, false, XlReferenceStyle.xlA1));

				
				_Dialog.ShowErrorDialog(e, additional);
			}
			finally
			{
				// The status bar is cleared even on failure, so "Updating" never stays shown.
				_ExcelUtil.ClearStatus();

				if (_Dialog != null)
				{
					_Dialog.Dispose();
					_Dialog = null;
				}
				// The Excel utilities are disposed too, so this instance can run only once.
				if (_ExcelUtil != null)
				{
					_ExcelUtil.Dispose();
					_ExcelUtil = null;
				}
			}
		}

	}
}
