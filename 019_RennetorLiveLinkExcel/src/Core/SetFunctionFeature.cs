/*
 * Writes the definition of a model function feature into Excel cells through IExcelUtil, choosing
 * a layout from the feature's type: an Interpolation table, or the Step, Random or Analytic
 * settings. Execute is the only entry point. Its finally block disposes the IExcelUtil and clears
 * the field, so each instance serves one run. Every layout is written with a comment holding the
 * feature tag and type.
 */
using System;
using System.Diagnostics;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;
using VelteLix;

namespace Rennetor.LiveLink.Excel.Core
{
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
			// An empty tag is rejected with the same exception type as a null one.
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
				if (type != null)
				{
					if (type == "Interpolation")
					{
						string source = ((PropFeature)this._Function).getString("source");
						Debug.WriteLine(string.Format("source: {0}", source));
						// Interpolation functions whose data comes from anything other than an
						// inline table write nothing.
						if (!(source == "table"))
						{
							return;
						}
						else
						{
							string[][] stringMatrix = ((PropFeature)this._Function).getStringMatrix("table");
							Debug.WriteLine("has table");
							if (stringMatrix.Length == 0)
							{
								// The localized message has '#' where the function name goes. For
								// a function named f1, '#' is replaced by f1 wrapped in double
								// quotes.
								throw new LiveLinkException(this._Localisation.LocalizeError("Data_table_for_is_empty").Replace("#", string.Format("\"{0}\"", ((ModelEntity)this._Function).name())));
							}
							else
							{
								// The table columns are headed t and f(t) without localisation,
								// and the comment reads like RENNETOR
								// Function\ntag="tag"\ntype="Interpolation".
								this._ExcelUtil.SetCells(new string[] { "t", "f(t)" }, stringMatrix, string.Format("RENNETOR Function\ntag=\"{0}\"\ntype=\"{1}\"", this._Tag, type), true);
							}
							return;
						}
					}
					else if (type == "Step")
					{
						// Each of the six rows pairs a fixed English label with the string form of
						// one step property.
						string[][] stepRows = new string[][] { new string[] { "Location", ((PropFeature)this._Function).getString("location") }, new string[] { "From", ((PropFeature)this._Function).getString("from") }, new string[] { "To", ((PropFeature)this._Function).getString("to") }, new string[] { "SmoothActive", ((PropFeature)this._Function).getString("smoothactive") }, new string[] { "Smooth", ((PropFeature)this._Function).getString("smooth") }, new string[] { "Continuous Derivatives", ((PropFeature)this._Function).getString("ncontder") } };
						this._ExcelUtil.SetCells(new string[] { this._Localisation.Localize("Step_function_parameter"), this._Localisation.Localize("Value") }, stepRows, string.Format("RENNETOR Function\ntag=\"{0}\"\ntype=\"{1}\"", this._Tag, type), true);
					}
					else if (type == "Random")
					{
						string distribution = ((PropFeature)this._Function).getString("type");
						string spreadLabel = (distribution == "normal" ? "Std.dev." : "Range");
						// Only "normal" selects the standard deviation; any other distribution is
						// shown with the uniform range property.
						string spreadProperty = (distribution == "normal" ? "normalsigma" : "uniformrange");
						string[][] randomRows = new string[][] { new string[] { "Distribution", distribution }, new string[] { "Mean", ((PropFeature)this._Function).getString("mean") }, new string[] { spreadLabel, ((PropFeature)this._Function).getString(spreadProperty) } };
						this._ExcelUtil.SetCells(new string[] { this._Localisation.Localize("Random_function_parameter"), this._Localisation.Localize("Value") }, randomRows, string.Format("RENNETOR Function\ntag=\"{0}\"\ntype=\"{1}\"", this._Tag, type), true);
					}
					else if (type == "Analytic")
					{
						string expression = ((PropFeature)this._Function).getString("expr");
						Debug.WriteLine("expr: {0}", new object[] { expression });
						// This overload takes a single label-and-value pair as its header instead
						// of a header plus a row matrix.
						this._ExcelUtil.SetCells(new string[] { this._Localisation.Localize("Expression"), expression }, string.Format("RENNETOR Function\ntag=\"{0}\"\ntype=\"{1}\"", this._Tag, type), true);
					}
				}
			}
			finally
			{
				// Runs on every exit, including the early returns, the thrown LiveLinkException
				// and a type that matches none of the cases.
				if (this._ExcelUtil != null)
				{
					this._ExcelUtil.Dispose();
					this._ExcelUtil = null;
				}
			}
		}
	}
}
