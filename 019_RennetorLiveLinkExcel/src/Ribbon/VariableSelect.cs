using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Ribbon;

namespace Rennetor.LiveLink.Excel.Ribbon
{ 
	// ---------------------------------------------------------------
	// Class "VariableSelect"
	// ---------------------------------------------------------------

	/// <summary>
	/// Implements the <see cref="Rennetor.LiveLink.Excel.Core.Interfaces.ICommand"/> interface to speciy the variables to get from RENNETOR model. 
	/// </summary>
	public class VariableSelect : ICommand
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
		/// Stores the <see cref="IRennetorModelService"/> object, which represent service related to RENNETOR model.
		/// </summary>
		readonly IRennetorModelService _RennetorModelService;

		/// <summary>
		/// Stores the <see cref="IExcelAddinSettings"/>
		/// </summary>  
		readonly IExcelAddinSettings _Settings;

		/// <summary>
		/// Stores the <see cref="IVariablesSelector"/>
		/// </summary>  
		IVariablesSelector _Selector;
		
		/// <summary>
		/// Stores the string array of all availabe tags in the variable object
		/// </summary>        
		string[] _NamesList;

		/// <summary>
		/// Gets the string array of all availabe tags in the variable object.
		/// </summary>        
		public string[] NamesList
		{
			get
			{
				return _NamesList;
			}
		}

		// -- Constructors --

		/// <summary>
		/// Initializes a new instance of the <see cref= "VariableSelect"/> class, uses a <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> as ribbon builder, <see cref="IRennetorModelService"/> as rennetor model service and <see cref="IExcelAddinSettings"/> as settings constructor arguments.
		/// </summary>
		/// <param name="ribbonServiceBuilder">A <see cref="Rennetor.LiveLink.Excel.Ribbon.IRibbonServiceBuilder"/> object.</param>        
		/// <param name="rennetorModelService">A <see cref="IRennetorModelService"/> object.</param>
		/// <param name="settings">A <see cref="IExcelAddinSettings"/> object</param>
		/// <exception cref="System.ArgumentNullException">Thrown if ribbonServiceBuilder or rennetorModelService or settings is null.</exception>        
		public VariableSelect(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, IExcelAddinSettings settings)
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
		}

		/// <summary>
		/// Executes the selection of the variables.
		/// </summary>        
		/// <exception cref="Rennetor.LiveLink.Excel.Core.Util.InsertParameterNamesException">Thrown if insertion of parameter names fails.</exception>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown if row or column index is negative or greater than the maximum Excel column and row index.</exception>
		/// <exception cref="System.Exception">Unknown Exception</exception>
		public void Execute()
		{
			try
			{
				// Tags beginning with "iexpr" are dropped, matching the filter in
				// VariablesExtractor, so neither the list nor the import shows them.
				var tags = _RennetorModelService.Model.variable().tags();

				var l = new List<string>();

				for (int i = 0; i < tags.Length; i++)
				{
					if (!tags[i].StartsWith("iexpr"))
					{
						l.Add(tags[i]);
					}
				}

				tags = l.ToArray();

				// Each entry shows the variable's name followed by its tag in parentheses, for
				// example "Loads (var1)".
				var names = new string[tags.Length];
				for (int i = 0; i < tags.Length; i++)
				{
					names[i] = String.Format("{0} ({1})", _RennetorModelService.Model.variable(tags[i]).name(), tags[i]);
				}

				_NamesList = names;
				_Selector = _Builder.CreateVariablesSelector(_NamesList);
				_Selector.Execute();
				// Nothing is imported if the dialog was cancelled or nothing was picked.
				if (_Selector.IsSelected)
				{
					// The selector returns indexes into the filtered tag array, so tags must not
					// be reordered between building the list and this call.
					var names2 = GetSelectedNames(tags, _Selector.SelectedNames);

					var command = new GetRennetorVariables(_Builder, _RennetorModelService, false, _Settings, names2);
					command.Execute();
				}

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

		/// <summary>
		/// Get the selected variable names from the tags
		/// </summary>
		/// <param name="tags">All availabe tags</param>
		/// <param name="idx">The index of the selected items in the tags</param>
		/// <returns>The selected tags</returns>
		string[] GetSelectedNames(string[] tags, int[] idx)
		{
			// Maps selected list positions back to tags; an index outside tags throws
			// IndexOutOfRangeException.
			string[] names = new string[idx.Length];

			for (int i = 0; i < idx.Length; i++)
			{
				names[i] = tags[idx[i]];
			}

			return names;
		}

	}
}
