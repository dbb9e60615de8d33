using System;
using System.Linq;
using System.Diagnostics;
using System.Collections.Specialized;

using VelteLix;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	/// <summary>
	/// Ribbon command that interpolates an expression at coordinates read from a worksheet range,
	/// one coordinate per column, and writes the values at the active cell.
	/// </summary>
	public class ResultsInterpolation : ICommand
	{
		private readonly IRibbonServiceBuilder _Builder;
		private IExcelUtil _ExcelUtil = null;
		private readonly IExcelActive _Active;
		private readonly IExcelRangeUtil _RangeUtil;
		private IResultAction _ResultAction = null;
		private IDialogService _Dialog = null;
		private readonly ILocalisationResolver _Localisation;
		private readonly IPropertiesUtil _PropertiesUtil = null;
		private IInterpolationSelector _InterpolationSelector = null;
		private readonly IRennetorModelService _RennetorModelService;

		/// <summary>
		/// the range to save expression
		/// </summary>
		public string Expression { get; set; }

		/// <summary>
		/// Excel based range
		/// </summary>
		public string Range { get; set; }

		/// <summary>
		/// Parameter set selected of total parameter sets
		/// </summary>
		public int ParamSetSelected { get; set; }

		/// <summary>
		/// Information about parameters selected 
		/// </summary>
		public IParamSweepInfo ParameterSweepInfo { get; set; }

		/// <summary>
		/// dataset previewed in SolutionList above
		/// </summary>
		public string CurrentTag { get; set; }

		/// <summary>
		/// Flag to export header or not
		/// </summary>
		public bool IncludeHeader { get; set; }


		public ResultsInterpolation(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService)
		{
			if (ribbonServiceBuilder == null)
			{
				throw new ArgumentNullException("ribbonServiceBuilder");
			}

			if (rennetorModelService == null)
			{
				throw new ArgumentNullException("rennetorModelService");
			}

			// (1) Assign class objects
			_Builder = ribbonServiceBuilder;
			_RennetorModelService = rennetorModelService;
			_Localisation = _Builder.CreateLocalisationResolver();
			_ExcelUtil = _Builder.CreateExcelUtil();
			_Active = _Builder.CreateExcelActive();
			_RangeUtil = _Builder.CreateExcelRangeUtil();
			_ResultAction = _Builder.CreateResultAction();
			_Dialog = _Builder.CreateDialogService();
			_PropertiesUtil = _Builder.CreatePropertyUtil();
		}

		public void Execute()
		{
			try
			{
				// (3) Check dataset chosen for solution data
				if (!_RennetorModelService.AnySolutionData(true))
				{
					_Dialog.ShowWarningDialog("No_solution_data_available");
					return;
				}
				// Captured before the dialog opens, used for the overlap check against the input
				// range and as the output cell.
				var exRange = _Active.GetActiveCell();

				// (4) Get a wrapper object from per location checks
				var commentData = GetSelectedParameterSet();

				// (5) Show interpolation dialog
				_InterpolationSelector = _Builder.CreateInterpolationSelector(_RennetorModelService, commentData);
				_InterpolationSelector.Execute();

				// (6) Check selection, otherwise return
				if (!_InterpolationSelector.IsSelected) return;
				// (7) Set all required values
				Range = _InterpolationSelector.Range;
				Expression = _InterpolationSelector.Expression;
				ParameterSweepInfo = _InterpolationSelector.ParameterSweepInfo;
				ParamSetSelected = _InterpolationSelector.ParamSetSelected;
				CurrentTag = _InterpolationSelector.CurrentTag;
				IncludeHeader = _InterpolationSelector.IncludeHeader;

				// (8) Return if expression or range is null
				if (string.IsNullOrEmpty(Range) || string.IsNullOrEmpty(Expression)) return;

				// (9) Identify space dimension to declare the colomn number
				var selOuterSol = ParameterSweepInfo.Sol;
				// The dataset's geometry gives the space dimension, which fixes how many
				// coordinate columns the input range must have.
				var res = (PropFeature)_RennetorModelService.Model.result().dataset(CurrentTag);
				string geomTag = res.getString("geom");
				var geomInfo = (GeomInfo)_RennetorModelService.Model.geom(geomTag);

				var sdim = geomInfo.getSDim();

				// (10) Declaration of Excel objects to classify excel sheet and range
				var wsheet = _Active.GetOrAddActiveSheet();

				// (11) pull the data from the range
				object vals = null;
				Microsoft.Office.Interop.Excel.Range exInRange;
				try
				{
					exInRange = wsheet.Range[Range];
					// A single-cell range gives a scalar Value2 rather than an array, so the
					// command returns silently in that case.
					vals = exInRange.Value2;
					// (12) if the range is not 2D array break
					if (!vals.GetType().IsArray) return;
				}
				catch (Exception ex)
				{
					Debug.WriteLine(string.Format("Interpolation: {0}", ex));
					// Any failure to resolve or read the range is reported as an illegal range,
					// with the detail kept only in debug output.
					throw new LiveLinkException(string.Format("{0}: {1}", _Localisation.LocalizeError("Illegal_range"), Range));
				}

				// Value2 of a multi-cell range is a two-dimensional array, so dimension 1 counts
				// columns; a 3D geometry needs three columns.
				var numCols = ((object[,])vals).GetLength(1);

				// (13) if number of columns is not equal to space dimension then show error
				if (numCols != sdim)
				{
					throw new LiveLinkException(_Localisation.LocalizeError("x_columns_are_required").Replace("#", sdim.ToString()));
				}

				// (14) if exRange (location) and inRange intersect
				var intersectRange = _RangeUtil.GetIntersection(wsheet.Range[Range], exRange);
				// Writing output over the input coordinates would overwrite them, so any overlap
				// with the active cell is refused.
				if (intersectRange != null)
				{
					throw new LiveLinkException(_Localisation.LocalizeError("Overlapping_ranges_are_not_permitted"));
				}

				// (15) Interpole
				_ResultAction.InterpolationAction(exRange, _RennetorModelService, Range, CurrentTag, Expression, ParamSetSelected, IncludeHeader);
			}

			// (16) Catch exceptions
			catch (Exception ex)
			{
				_Dialog.ShowErrorDialog(ex);
			}

			finally
			{
				// Ensure disposable object to clean up correctly
				if (_Dialog != null) { _Dialog.Dispose(); _Dialog = null; }
				if (_ExcelUtil != null) { _ExcelUtil.Dispose(); _ExcelUtil = null; }
				if (_ResultAction != null) { _ResultAction.Dispose(); _ResultAction = null; }
			}
		}


		/// <summary>
		/// modified paramSetidx field between ParameterSweepInfo and current InterpolationCommentData
		/// </summary>
		/// <returns> IInterpolationCommentData</returns>
		private IInterpolationCommentData GetSelectedParameterSet()
		{
			// Builds the dialog defaults from the active cell's comment; keys missing from the
			// comment leave the matching fields null.
			IInterpolationCommentData commentData = new InterpolationCommentData();

			var comment = _ExcelUtil.GetComment(_Active.GetActiveCell());

			StringDictionary properties = _PropertiesUtil.ExtractValues(comment);

			commentData.Expression = properties["expr"];
			commentData.DataSet = properties["dataset"];
			commentData.Range = properties["range"];
			var pIdx = properties["paramidx"];
			// Int32.Parse throws on a non-numeric paramidx, which surfaces through the error
			// dialog in Execute.
			var idx = (pIdx != null && pIdx.Length > 0) ? Int32.Parse(pIdx) : -1;
			commentData.ParameterSetSelected = -1;
			// The comment stores a one-based index, converted here to zero-based; for example "3"
			// becomes 2, while 0, negative or absent values leave -1.
			if (idx > 0)
			{
				commentData.ParameterSetSelected = idx - 1;
			}
			// Only the exact lowercase value "yes" enables the header.
			commentData.IncludeHeader = (properties["header"] == "yes" ? true : false);

			return commentData;
		}

	}
}
