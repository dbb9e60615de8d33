/*
 * Builds the string grid that lists a model's parameters for a worksheet, along with the matching
 * header row and a comment recording the options used. IsResultsParameters picks between the
 * model's own parameters and those of its results node, and it also feeds the comment, so set it
 * before calling either method. GetParamTable's 4-column and 6-column layouts line up with the 4
 * and 6 headers that GetHeaderAndComment returns for the same split setting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Rennetor.LiveLink.Excel.Core.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Core
{
	public class ParameterTable : IParameterTable
	{
		private readonly IDataFormatter _Formatter = new DataFormatter();

		private bool _IsResultsParameters;

		public bool IsResultsParameters
		{
			get
			{
				return this._IsResultsParameters;
			}
			set
			{
				this._IsResultsParameters = value;
			}
		}

		public ParameterTable()
		{
		}

		public string[,] GetParamTable(IRennetorModelService rennetorModelService, bool onlyextern = false, bool splitunit = false)
		{
			string[] varnames;
			string[,] table;
			int i;
			ParamBase paramBase;
			if (!this.IsResultsParameters)
			{
				paramBase = rennetorModelService.Model.param();
			}
			else
			{
				paramBase = rennetorModelService.Model.result().param();
			}
			varnames = paramBase.varnames();
			int length = varnames.Length;
			// A first pass counts the rows so the array can be sized before filling. For example,
			// names externA, x and externB with onlyextern give 2 rows, kept in their original
			// order.
			if (onlyextern)
			{
				length = 0;
				for (i = 0; i < varnames.Length; i++)
				{
					if (varnames[i].StartsWith("extern"))
					{
						length++;
					}
				}
			}
			if (!splitunit)
			{
				table = new string[length, 4];
				int j = 0;
				foreach (string varname in varnames)
				{
					if (onlyextern && !varname.StartsWith("extern"))
					{
						continue;
					}
					table[j, 0] = varname;
					table[j, 1] = paramBase.get(varname);
					// In this layout the split value and unit go only to debug output; column 1
					// keeps the whole expression.
					string[] valueAndUnit = this._Formatter.GetValueAndUnit(table[j, 1]);
					Debug.WriteLine(string.Format("{0} : {1}", valueAndUnit[0], valueAndUnit[1]));
					table[j, 2] = paramBase.descr(varname);
					double value = paramBase.evaluate(varname);
					string valueText = value.ToString(CultureInfo.InvariantCulture);
					string unit = paramBase.evaluateUnit(varname);
					// Column 3 holds the evaluated number in invariant culture followed by its
					// unit in brackets, such as "0.5[m]", or the bare number when the unit is
					// blank.
					table[j, 3] = string.Format("{0}{1}", valueText, (string.IsNullOrWhiteSpace(unit) ? "" : string.Format("[{0}]", unit)));
					j++;
				}
			}
			else
			{
				// The split layout is: name, expression value, expression unit, description,
				// evaluated value, evaluated unit.
				table = new string[length, 6];
				int k = 0;
				foreach (string varname in varnames)
				{
					if (onlyextern && !varname.StartsWith("extern"))
					{
						continue;
					}
					table[k, 0] = varname;
					string[] valueAndUnit = this._Formatter.GetValueAndUnit(paramBase.get(varname));
					table[k, 1] = valueAndUnit[0];
					table[k, 2] = valueAndUnit[1];
					table[k, 3] = paramBase.descr(varname);
					table[k, 4] = paramBase.evaluate(varname).ToString(CultureInfo.InvariantCulture);
					table[k, 5] = paramBase.evaluateUnit(varname);
					k++;
				}
			}
			return table;
		}

		public ParameterHeaderAndComment GetHeaderAndComment(ILocalisationResolver _Localisation, bool splitValue, bool isExtern = false)
		{
			IEnumerable<string> header;
			string comment = string.Empty;
			if (!splitValue)
			{
				header = new string[4] { "Parameter", "Expressions", "Description", "Value" }.Select<string, string>((string s) => _Localisation.Localize(s));
			}
			else
			{
				header = new string[6] { "Parameter", "Expressions", "Unit", "Description", "Value", "Unit" }.Select<string, string>((string s) => _Localisation.Localize(s));
			}
			// For example, isExtern true, splitValue false and IsResultsParameters false give
			// "RENNETOR Parameters\ntype=extern\nsplit=off\nresults=false".
			comment = string.Format("RENNETOR Parameters\ntype={0}\nsplit={1}\nresults={2}", (isExtern ? "extern" : "all"), (splitValue ? "on" : "off"), this.IsResultsParameters ? "true" : "false");
			return new ParameterHeaderAndComment(header.ToArray<string>(), comment);
		}
	}
}
