using Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using System;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	/// <summary>
	/// Listens for a changed sheet cell and starts the parameter update.
	/// </summary>
	internal class AutomaticUpdateParameterListenerService : IDisposable
	{
		// -- Fields --

		/// <summary>
		/// Stores the <see cref="Application"/> oject, which represent an Excel application
		/// </summary>
		readonly Application _Application;

		/// <summary>
		/// Stores the <see cref="IExcelRangeUtil"/> object, which represent the range util to work with excel cells
		/// </summary>
		IExcelRangeUtil _ExcelRangeUtil;

		/// <summary>
		/// Stores the <see cref="ILocalisationResolver"/> object, which represent the localisation resolver
		/// </summary>
		ILocalisationResolver _LocalisationResolver;

		/// <summary>
		/// Stores the <see cref="IExcelAddinSettings"/> object, which represent the addin setttings for frames and split value
		/// </summary>
		IExcelAddinSettings _Settings;

		/// <summary>
		/// Stores the <see cref="IRibbonServiceBuilder"/> object, which represent the utilities builder
		/// </summary>
		IRibbonServiceBuilder _Builder;

		/// <summary>
		/// Stores the <see cref="IParameterTable"/> object, which represent the parameter table which contains the Excel formulas
		/// </summary>
		readonly IParameterTable _ParameterTable;

		/// <summary>
		/// Stores the <see cref="IExcelUtil "/> object, which represent Excel utilities and loggs things down
		/// </summary>
		readonly IExcelUtil _ExcelUtil;

		/// <summary>
		/// Listens to the sheet changes of the application from now on.
		/// </summary>
		public AutomaticUpdateParameterListenerService(Application application, IRibbonServiceBuilder builder, IExcelAddinSettings settings)
		{
			_Application = application;
			_Builder = builder;
			_Settings = settings;
			_ExcelRangeUtil = builder.CreateExcelRangeUtil();
			_LocalisationResolver = builder.CreateLocalisationResolver();
			_ParameterTable = builder.CreateParameterTable();
			_ExcelUtil = builder.CreateExcelUtil();
			_Application.SheetChange += Application_SheetChange;
		}

		/// <summary>
		/// Stops listening.
		/// </summary>
		public void Dispose()
		{
			_Application.SheetChange -= Application_SheetChange;
		}

		/// <summary>
		/// Checks for updates if changes appear and automatic updates are turned on
		/// </summary>
		/// <param name="Sh">The worksheet with the change</param>
		/// <param name="Target">The traget where the change happened</param>
		private void Application_SheetChange(object Sh, Microsoft.Office.Interop.Excel.Range Target)
		{
			// The event always fires; the setting is checked here so switching it off takes effect
			// at once without unhooking the handler.
			if(_Settings.AutomaticParameterUpdate)
				CheckforUpdate(Sh as Microsoft.Office.Interop.Excel.Worksheet, Target);
		}

		/// <summary>
		/// Updates and retrieves values for the given range
		/// </summary>
		/// <param name="Sh">The worksheet</param>
		/// <param name="Target">The target range</param>
		private void CheckforUpdate(Worksheet Sh, Microsoft.Office.Interop.Excel.Range Target)
		{
			// The whole changed range is passed on, so a multi-cell paste is handled in one call.
			ModelUpdateUtil.UpdateAndRetrieveValues(
				_Application,
				Target,
				Sh,
				_Settings,
				_ExcelRangeUtil,
				_Builder,
				_ParameterTable,
				_ExcelUtil,
				_LocalisationResolver
			);
		}
	}
}
