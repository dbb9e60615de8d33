/*
 * COM-visible service that removes the LiveLink comments or named ranges from an Excel range. Both
 * helpers it forwards to are created once from the builder in the constructor, which rejects a
 * null builder.
 */
using System;
using System.Runtime.InteropServices;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Microsoft.Office.Interop.Excel;

namespace Rennetor.LiveLink.Excel.Core.Services
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("AFC6FC41-3283-40CF-B86C-0F9CCCCD6640")]
	[ComVisible(true)]
	public class BreakLinkService : IBreakLinkService
	{
		private ICoreServiceBuilder _Builder;

		private readonly IExcelUtilCore _ExcelUtil;

		private readonly IExcelRangeUtilCore _RangeUtil;

		public BreakLinkService(ICoreServiceBuilder builder)
		{
			if (builder == null)
			{
				throw new ArgumentNullException("builder");
			}
			this._Builder = builder;
			// Helpers are created eagerly, so a builder that fails to create them makes
			// construction throw rather than the first call.
			this._RangeUtil = this._Builder.CreateExcelRangeUtilCore();
			this._ExcelUtil = this._Builder.CreateExcelUtilCore();
		}

		public void ClearComment(Range range)
		{
			this._ExcelUtil.ClearLiveLinkComments(range);
		}

		public void ClearNamedRange(Range range)
		{
			this._RangeUtil.ClearLiveLinkNamedRanges(range);
		}
	}
}
