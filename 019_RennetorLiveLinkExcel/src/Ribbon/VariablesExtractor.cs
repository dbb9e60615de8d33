using System;
using Rennetor.LiveLink.Excel.Core.Util;
using System.Linq;
using VelteLix;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	/// <summary>
	/// Implements the <see cref="Rennetor.LiveLink.Excel.Core.Interfaces.IVariablesExtractor"/>
	/// </summary>
	public class VariablesExtractor : IVariablesExtractor
	{
        // -- Fields --

        /// <summary>
        /// Stores the <see cref="IExcelAddinSettings"/> as addin settings.
        /// </summary>      
        readonly IExcelAddinSettings _Settings;

        /// <summary>
        /// Stores the <see cref="ILocalisationResolver"/> as localisation resolver.
        /// </summary>     
        readonly ILocalisationResolver _Localisation;

        /// <summary>
        /// Stores the <see cref="IRibbonServiceBuilder"/> as utilities builder.
        /// </summary>        
        readonly IRibbonServiceBuilder _Builder;

        /// <summary>
        /// Stores the <see cref="IExcelUtil"/> as Excel services.
        /// </summary>        
        IExcelUtil _ExcelUtil;

        /// <summary>
        /// Stores the <see cref="IExcelActive"/> as interface to get the active sheet and cell.
        /// </summary>       
        readonly IExcelActive _Active;

        /// <summary>
        /// Stores the <see cref="IExcelRangeUtil"/> as util to work with excel ranges and cells.
        /// </summary>        
        readonly IExcelRangeUtil _RangeUtil;

        /// <summary>
        /// Stores the <see cref="IDialogService"/> as service related to user dialogs.
        /// </summary>        
        IDialogService _Dialog;

		/// <summary>
		/// Stores the <see cref="IRennetorModelService"/> object, which represent service related to RENNETOR model.
		/// </summary>
		readonly IRennetorModelService _RennetorModelService;

        /// <summary>
        /// Stores the external prefix of variables which have to be exported into Excel.
        /// </summary>      
        readonly string[] _Externstrings = new string[] { "extern" };

		// -- Constructors --

		/// <summary>
		/// Initializes a new instance of the <see cref= "VariablesExtractor"/> class, uses a <see cref="IRibbonServiceBuilder"/> for create and inject objects, <see cref="IExcelAddinSettings"/> for Excel-RENNETOR settings and <see cref="IRennetorModelService"/> for Rennetor model service.
		/// </summary>
		/// <param name="ribbonServiceBuilder">A <see cref="IRibbonServiceBuilder"/> object.</param>
		/// <param name="settings">A <see cref="IExcelAddinSettings"/> object</param>
		/// <param name="rennetorModelService">A <see cref="IRennetorModelService"/> object.</param>
		public VariablesExtractor(IRibbonServiceBuilder ribbonServiceBuilder, IExcelAddinSettings settings, IRennetorModelService rennetorModelService)
		{
			if (ribbonServiceBuilder == null)
			{
				throw new ArgumentNullException("ribbonServiceBuilder");
			}
			if (settings == null)
			{
				throw new ArgumentNullException("settings");
			}
			if (rennetorModelService == null)
			{
				throw new ArgumentNullException("rennetorModelService");
			}

			_Builder = ribbonServiceBuilder;
			_Settings = settings;
			_RennetorModelService = rennetorModelService;

			_Localisation = _Builder.CreateLocalisationResolver();
			_ExcelUtil = _Builder.CreateExcelUtil();
			_Dialog = _Builder.CreateDialogService();
			_Active = _Builder.CreateExcelActive();
			_RangeUtil = _Builder.CreateExcelRangeUtil();
		}

		/// <summary>
		/// Returns whether the varname property is external. Done via the _Externstrings array
		/// </summary>
		/// <param name="varname">The variable name</param>
		/// <returns>Whether the varname property is external</returns>
		public bool IsExternString(string varname)
		{
			string prefix = _Externstrings[0];
			// Only the first entry of _Externstrings is used, and the match is case-sensitive.
			return varname.StartsWith(prefix);
		}

		/// <summary>
		/// Gets the variables from the model
		/// </summary>
		/// <param name="onlyextern">Whether only external variables should be retrieved</param>
		/// <param name="ta">A specified list of tags for variables, else null is used.</param>
		public void GetVariables(bool onlyextern, string[] ta = null)
		{
			try
			{
				// At most 1000 variables are gathered; more are silently cut off, across all tags.
				int max = 1000;
				string[,] res = new string[max,4];
				string[] tags;

				var model = _RennetorModelService.Model;

				tags = ta == null ? model.variable().tags() : ta;
				
					int n = 0;

					for(int i=0;i<tags.Length;i++){
						// Tags beginning with "iexpr" are skipped, even when the caller passes its
						// own tag list.
						if(!tags[i].StartsWith("iexpr"))
						{
							string[] varnames = (onlyextern) ? model.variable(tags[i]).varnames().Where(IsExternString).ToArray() : model.variable(tags[i]).varnames();
							foreach(string action in varnames){
								res[n,0] = action;
								res[n,1] = model.variable(tags[i]).get(action);
								res[n,2] = model.variable(tags[i]).descr(action);
								// The fourth column is not written to the sheet; it becomes the
								// name cell's comment and records scope, tag and type.
								res[n,3] = string.Format("RENNETOR Variable\nscope={0}\ntag={1}\ntype={2}", model.variable(tags[i]).scope(), tags[i], "variable");
								n++;
								// The inner break leaves only the foreach, so the same check is
								// repeated to stop the outer loop.
								if(n>=max)
									break;
							}
							if(n >= max)
								break;
						}
					}
				

				// With no variables, a warning is shown and the sheet is left untouched.
				if(n == 0)
				{
					string key = (onlyextern) ? "No_variables_found_with_extern_prefix" : "No_variables_found";
					_Dialog.ShowWarningDialog(key);
					return;
				}

				// Copies only the filled rows, so that every later size, such as the overwrite
				// check and the frame, uses n rather than 1000.
				string[,] result = new string[n,4];
				for (int i = 0; i < n; i++)
				{
					for (int j = 0; j < 4; j++)
					{
						result[i, j] = res[i, j];
					}
				}

				var worksheet = _Active.GetOrAddActiveSheet();
				var cell = _Active.GetActiveCell();

				if(_Settings.OverWriteCheck)
				{
					// The area checked is one header row plus n data rows, three columns wide,
					// matching what is written below.
					var empty = _RangeUtil.IsEmpty(cell, result.GetLength (0)+1, 3);

					if(!empty)
					{
						// Declining the overwrite dialog ends the import with nothing written.
						if(!_Dialog.ShowOverWriteDialog("RENNETOR"))
							return;
					}
				}

				var column = cell.Column;
				var row = cell.Row;

				// The header row goes in the active cell's row; data begins in the row below.
				string[] titles = { _Localisation.Localize ("Name"), _Localisation.Localize ("Expressions"), _Localisation.Localize ("Description") };
				for (int i = 0; i < titles.Length; i++){
					worksheet.Cells[row, column + i] = titles [i];

					if (_Settings.Formatting)
						((Microsoft.Office.Interop.Excel.Range)worksheet.Cells[row, column + i]).Font.Bold = true;

				}

				for(int i = 0;i<result.GetLength(0);i++){
					for (int j = 0; j < 3; j++)
					{
						worksheet.Cells[row + 1 + i, column + j] = result[i, j];

						if (_Settings.Formatting)
							((Microsoft.Office.Interop.Excel.Range)worksheet.Cells[row + 1 + i, column + j]).Font.Bold = false;
					}
					_ExcelUtil.SetCommentModel((Microsoft.Office.Interop.Excel.Range)worksheet.Cells[row + 1 + i, column], result[i, 3]);
				}

				// The header cell is marked "RENNETOR Variables" so that later reads can find the
				// imported block.
				_ExcelUtil.SetCommentModel(cell, "RENNETOR Variables");

				if (_Settings.Frames)
				{
					// The frame covers n+1 rows by 3 columns; for 5 variables that is 6 by 3.
					_ExcelUtil.SetFrame(cell, result.GetLength(0) + 1, 3);
				}
			}
			finally
			{
				// The dialog and Excel utilities are disposed here, so an extractor can run
				// GetVariables only once.
				if (_Dialog != null)
				{
					_Dialog.Dispose();
					_Dialog = null;
				}
				if (_ExcelUtil != null)
				{
					_ExcelUtil.Dispose();
					_ExcelUtil = null;
				}
			}
		}

	}
}
