using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	/// <summary>
	/// Implements the <see cref="Rennetor.LiveLink.Excel.Core.Interfaces.ICommand"/> interface to get variables from RENNETOR model.
	/// </summary>
	public class VariableSettings : ICommand
	{
		// -- Fields --

		/// <summary>
		/// Stores the utilities builder
		/// </summary>
		readonly IRibbonServiceBuilder _Builder; 

		/// <summary>
		/// Stores the <see cref="IDialogService"/> to show dialog messages
		/// </summary>   
		IDialogService _Dialog;

		/// <summary>
		/// Stores the <see cref="IVariablesExtractor"/>
		/// </summary>  
		readonly IVariablesExtractor _Extractor;

		/// <summary>
		/// Stores the <see cref="IExcelAddinSettings"/>
		/// </summary>  
		readonly IExcelAddinSettings _Settings;

		/// <summary>
		/// Stores the <see cref="IRennetorModelService"/> object, which represent service related to RENNETOR model.
		/// </summary>
		readonly IRennetorModelService _RennetorModelService;

		// -- Constructors --

		/// <summary>
		/// Initializes a new instance of the <see cref= "VariableSettings"/> class, uses a <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> as ribbon builder and <see cref="IRennetorModelService"/> as rennetor model service constructor arguments.
		/// </summary>
		/// <param name="ribbonServiceBuilder">A <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> object.</param>        
		/// <param name="rennetorModelService">A <see cref="IRennetorModelService"/> object.</param>
		/// <param name="settings">A <see cref="IExcelAddinSettings"/> object</param>
		/// <exception cref="System.ArgumentNullException">Thrown if ribbonServiceBuilder or rennetorModelService or settings is null.</exception>        
		public VariableSettings(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, IExcelAddinSettings settings)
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

			_Dialog = _Builder.CreateDialogService();
			_Extractor = new VariablesExtractor(_Builder, _Settings, _RennetorModelService);
		}

		/// <summary>
		/// Executes the getting of variables.
		/// </summary>        
		/// <exception cref="Rennetor.LiveLink.Excel.Core.Util.InsertParameterNamesException">Thrown if insertion of parameter names fails.</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if row or column index is negative or greater than the maximum Excel column and row index.</exception>
		/// <exception cref="System.Exception">Unknown Exception</exception>
		public void Execute()
		{
			try
			{
				_Extractor.GetVariables(false, null);
			}
			catch (Exception e)
			{
				_Dialog.ShowErrorDialog(e);
			}
			finally
			{
				if (_Dialog != null)
				{
					_Dialog.Dispose();
					_Dialog = null;
				}
			}
		}
	}
}
