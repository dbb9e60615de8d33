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
	/// <summary>
	/// Builds a parameter table either from the model parameters or, when IsResultsParameters is
	/// set, from the results parameters.
	/// </summary>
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

		/// <summary>
		/// Rows follow varnames order. Without splitunit there are four columns: name, expression,
		/// description, and evaluated value with its unit in brackets, e.g. "0.5[m]". With
		/// splitunit there are six columns: name, value, unit, description, value, unit.
		/// </summary>
		public string[,] GetParamTable(IRennetorModelService rennetorModelService, bool onlyextern = false, bool splitunit = false)
		{
			ParamBase item;
			string[] varnames;
			string[,] strArrays;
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
			item = paramBase;
			varnames = ((ExpressionBase)item).varnames();
			int length = varnames.Length;
			// The row count must match the filter below, or rows go missing or the array
			// overflows; both use the same "extern" prefix test.
			if (onlyextern)
			{
				length = 0;
				for (i = 0; i < (int)varnames.Length; i++)
				{
					if (varnames[i].StartsWith("extern"))
					{
						length++;
					}
				}
			}
			if (!splitunit)
			{
				strArrays = new string[length, 4];
				int j = 0;
				foreach (string str in varnames)
				{
					if (onlyextern && !str.StartsWith("extern"))
					{
						continue;
					}
					strArrays[j, 0] = str;
					strArrays[j, 1] = ((ExpressionBase)item).get(str);
					string[] valueAndUnit = this._Formatter.GetValueAndUnit(strArrays[j, 1]);
					// Only feeds debug output; the four-column row keeps the unsplit expression.
					Debug.WriteLine(string.Format("{0} : {1}", valueAndUnit[0], valueAndUnit[1]));
					strArrays[j, 2] = ((ExpressionBase)item).descr(str);
					double num = item.evaluate(str);
					// Invariant culture keeps the decimal point fixed whatever the Excel locale
					// is.
					string str1 = num.ToString(CultureInfo.InvariantCulture);
					string str2 = item.evaluateUnit(str);
					strArrays[j, 3] = string.Format("{0}{1}", str1, (string.IsNullOrWhiteSpace(str2) ? "" : string.Format("[{0}]", str2)));
					j++;
				}
			}
			else
			{
				strArrays = new string[length, 6];
				int k = 0;
				foreach (string str3 in varnames)
				{
					if (onlyextern && !str3.StartsWith("extern"))
					{
						continue;
					}
					strArrays[k, 0] = str3;
					string[] strArrays1 = this._Formatter.GetValueAndUnit(((ExpressionBase)item).get(str3));
					strArrays[k, 1] = strArrays1[0];
					strArrays[k, 2] = strArrays1[1];
					strArrays[k, 3] = ((ExpressionBase)item).descr(str3);
					strArrays[k, 4] = item.evaluate(str3).ToString(CultureInfo.InvariantCulture);
					strArrays[k, 5] = item.evaluateUnit(str3);
					k++;
				}
			}
			return strArrays;
		}

		/// <summary>
		/// Header order must match the column order of GetParamTable for the same split flag.
		/// </summary>
		public ParameterHeaderAndComment GetHeaderAndComment(ILocalisationResolver _Localisation, bool splitValue, bool isExtern = false)
		{
			IEnumerable<string> strs;
			string format = string.Empty;
			IEnumerable<string> strs1 = null;
			if (!splitValue)
			{
				strs = new string[4] { "Parameter", "Expressions", "Description", "Value" }.Select<string, string>((string s) => _Localisation.Localize(s));
			}
			else
			{
				strs = new string[6] { "Parameter", "Expressions", "Unit", "Description", "Value", "Unit" }.Select<string, string>((string s) => _Localisation.Localize(s));
			}
			strs1 = strs;
			// The comment records type, split and results so the table can later be recognised and
			// rebuilt with the same options.
			format = string.Format("RENNETOR Parameters\ntype={0}\nsplit={1}\nresults={2}", (isExtern ? "extern" : "all"), (splitValue ? "on" : "off"), this.IsResultsParameters ? "true" : "false");
			return new ParameterHeaderAndComment(strs1.ToArray<string>(), format);
		}
	}
}
