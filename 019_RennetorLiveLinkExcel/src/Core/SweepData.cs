/*
 * Plain mutable holder for one sweep's parameter names, values, range and sweep type as text.
 */
namespace Rennetor.LiveLink.Excel.Core
{
	using System;

	public class SweepData
	{
		public string ParameterNames
		{
			get;
			set;
		}

		public string ParameterValues
		{
			get;
			set;
		}

		public string Range
		{
			get;
			set;
		}

		public string SweepType
		{
			get;
			set;
		}
	}
}
