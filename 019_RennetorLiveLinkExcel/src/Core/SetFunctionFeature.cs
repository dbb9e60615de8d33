using System;
using System.Diagnostics;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Core
{
	/// <summary>
	/// Writes a function feature's data into cells with a marker comment. The Excel helper is
	/// disposed after one Execute, so the command cannot be run again.
	/// </summary>
	public class SetFunctionFeature : ICommand
	{
		private readonly FunctionFeature _Function;

		private readonly string _Tag;

		private readonly ILocalisationResolver _Localisation;

		private IExcelUtil _ExcelUtil;

		public SetFunctionFeature(FunctionFeature func, ILocalisationResolver localisationResolver, IExcelUtil excelUtil, string tag)
		{
			if (func == null)
			{
				throw new ArgumentNullException("func");
			}
			if (localisationResolver == null)
			{
				throw new ArgumentNullException("localisationResolver");
			}
			if (excelUtil == null)
			{
				throw new ArgumentNullException("excelUtil");
			}
			if (string.IsNullOrEmpty(tag))
			{
				throw new ArgumentNullException("tag");
			}
			this._Function = func;
			this._Localisation = localisationResolver;
			this._ExcelUtil = excelUtil;
			this._Tag = tag;
		}

		public void Execute()
		{
			try
			{
				string type = ((PropFeature)this._Function).getType();
				Debug.WriteLine(string.Format("type: {0}", type));
				string str = type;
				if (str != null)
				{
					if (str == "Interpolation")
					{
						string str1 = ((PropFeature)this._Function).getString("source");
						Debug.WriteLine(string.Format("source: {0}", str1));
						// Interpolation functions not backed by a table write nothing.
						if (!(str1 == "table"))
						{
							return;
						}
						else
						{
							string[][] stringMatrix = ((PropFeature)this._Function).getStringMatrix("table");
							Debug.WriteLine("has table");
							if ((int)stringMatrix.Length == 0)
							{
								// The "#" in the localized message stands for the quoted function
								// name.
								throw new LiveLinkException(this._Localisation.LocalizeError("Data_table_for_is_empty").Replace("#", string.Format("\"{0}\"", ((ModelEntity)this._Function).name())));
							}
							else
							{
								this._ExcelUtil.SetCells(new string[] { "t", "f(t)" }, stringMatrix, string.Format("RENNETOR Function\ntag=\"{0}\"\ntype=\"{1}\"", this._Tag, type), true);
							}
							return;
						}
					}
					else if (str == "Step")
					{
						string[][] strArrays = new string[][] { new string[] { "Location", ((PropFeature)this._Function).getString("location") }, new string[] { "From", ((PropFeature)this._Function).getString("from") }, new string[] { "To", ((PropFeature)this._Function).getString("to") }, new string[] { "SmoothActive", ((PropFeature)this._Function).getString("smoothactive") }, new string[] { "Smooth", ((PropFeature)this._Function).getString("smooth") }, new string[] { "Continuous Derivatives", ((PropFeature)this._Function).getString("ncontder") } };
						this._ExcelUtil.SetCells(new string[] { this._Localisation.Localize("Step_function_parameter"), this._Localisation.Localize("Value") }, strArrays, string.Format("RENNETOR Function\ntag=\"{0}\"\ntype=\"{1}\"", this._Tag, type), true);
					}
					else if (str == "Random")
					{
						string str2 = ((PropFeature)this._Function).getString("type");
						// The third row depends on the distribution: a normal distribution gives
						// its sigma, and any other gives the uniform range.
						string str3 = (str2 == "normal" ? "Std.dev." : "Range");
						string str4 = (str2 == "normal" ? "normalsigma" : "uniformrange");
						string[][] strArrays1 = new string[][] { new string[] { "Distribution", str2 }, new string[] { "Mean", ((PropFeature)this._Function).getString("mean") }, new string[] { str3, ((PropFeature)this._Function).getString(str4) } };
						this._ExcelUtil.SetCells(new string[] { this._Localisation.Localize("Random_function_parameter"), this._Localisation.Localize("Value") }, strArrays1, string.Format("RENNETOR Function\ntag=\"{0}\"\ntype=\"{1}\"", this._Tag, type), true);
					}
					else if (str == "Analytic")
					{
						string str5 = ((PropFeature)this._Function).getString("expr");
						Debug.WriteLine("expr: {0}", new object[] { str5 });
						// Analytic writes one header pair with no data rows.
						this._ExcelUtil.SetCells(new string[] { this._Localisation.Localize("Expression"), str5 }, string.Format("RENNETOR Function\ntag=\"{0}\"\ntype=\"{1}\"", this._Tag, type), true);
					}
				}
			}
			finally
			{
				if (this._ExcelUtil != null)
				{
					((IDisposable)this._ExcelUtil).Dispose();
					this._ExcelUtil = null;
				}
			}
		}
	}
}
