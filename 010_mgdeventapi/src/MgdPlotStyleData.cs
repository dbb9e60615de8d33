/*
 * Gives plot-style and plot-group-style settings one class per value type, under two separate
 * abstract roots that declare no members. Each concrete class pairs its own nested MgdSettingType
 * enum, which names the setting, with a SettingValue of that class's value type. The Void classes
 * carry only the kind, and the colour table has its own shape. A reader first tests the concrete
 * class and then switches on its SettingType.
 */
namespace mgdeventapi
{
	// The settings a plot-style or plot-group-style event carries: each class holds one kind of
	// value, with the settings of that kind.

	public abstract class MgdPlotStyleData
	{
	}

	/// <summary>
	/// Colors is flat, so colour k has its red at 3k, green at 3k+1 and blue at 3k+2; two colours
	/// take six floats.
	/// </summary>
	public class MgdPlotStyleDataColorTable : MgdPlotStyleData
	{
		public string Name { get; set; }

		public bool IsContinous { get; set; }

		/// <summary>The table's colours, three components (red, green, blue) each.</summary>
		public float[] Colors { get; set; }
	}

	/// <summary>
	/// No value is stored, so SettingType alone is the whole setting.
	/// </summary>
	public class MgdPlotStyleDataVoid : MgdPlotStyleData
	{
		/// <summary>
		/// Each class nests its own enum under the same name, so these are distinct types and a
		/// value from one cannot be compared with another's without a cast.
		/// </summary>
		public enum MgdSettingType { ClearAutomaticScale, DisableAutomaticColorRange, DisableAutomaticDataRange }

		public MgdSettingType SettingType { get; set; }
	}

	public class MgdPlotStyleDataString : MgdPlotStyleData
	{
		public enum MgdSettingType { ArrowBaseType, ArrowScaleType, Wireframedisplaytype, AxesCorner, Title, CometTailType }

		public MgdSettingType SettingType { get; set; }

		public string SettingValue { get; set; }
	}

	public class MgdPlotStyleDataStringArray : MgdPlotStyleData
	{
		public enum MgdSettingType { DataType, Transparency, Reflect, RecolorType }

		public MgdSettingType SettingType { get; set; }

		public string[] SettingValue { get; set; }
	}

	public class MgdPlotStyleDataDoubleArray : MgdPlotStyleData
	{
		public enum MgdSettingType { ColorRange, DataRange, IsoValues, IsoRange }

		public MgdSettingType SettingType { get; set; }

		public double[] SettingValue { get; set; }
	}

	public class MgdPlotStyleDataBoolean : MgdPlotStyleData
	{
		public enum MgdSettingType
		{
			EnableVolume, SymmetricColorTable, Transparent, ShowWireframe, EnableFaces, HideAllAxesDecorations,
			RAxisLog, AutomaticArrowLengthNormalization, AutomaticScaleFactor, ColorTableTrans, ArrowCrossSectionVisible
		}

		public MgdSettingType SettingType { get; set; }

		public bool SettingValue { get; set; }
	}

	public class MgdPlotStyleDataInteger : MgdPlotStyleData
	{
		/// <summary>
		/// Members number from zero in declaration order, so Color1 is 10; inserting a member
		/// earlier renumbers every later one.
		/// </summary>
		public enum MgdSettingType
		{
			Color, DataSubset, DataPart, Resolution, Density, Phase, GridX, ReferenceVectorPosType, TextPosType, AOSR,
			Color1
		}

		public MgdSettingType SettingType { get; set; }

		public int SettingValue { get; set; }
	}

	public class MgdPlotStyleDataDouble : MgdPlotStyleData
	{
		public enum MgdSettingType
		{
			CrossSectionRatio, ArrowLengthNormalizationBase, ArrowLengthRange, ScaleFactor, CometTailScale,
			ConstantArrowLength, RelativeTransparency, RelativeArrowScale, MinimumRelativeArrowLength,
			MaximumRelativeArrowLength
		}

		public MgdSettingType SettingType { get; set; }

		public double SettingValue { get; set; }
	}

	/// <summary>
	/// This root does not derive from MgdPlotStyleData, so a variable of either root type cannot
	/// hold the other family.
	/// </summary>
	public abstract class MgdPlotGroupStyleData
	{
	}

	public class MgdPlotGroupStyleDataString : MgdPlotGroupStyleData
	{
		public enum MgdSettingType { Markertype, Markersize, Marklimit, LineType, LineWidth, Title }

		public MgdSettingType SettingType { get; set; }

		public string SettingValue { get; set; }
	}

	public class MgdPlotGroupStyleDataVoid : MgdPlotGroupStyleData
	{
		public enum MgdSettingType { InteractiveReset, InteractiveClear }

		public MgdSettingType SettingType { get; set; }
	}

	/// <summary>
	/// The arrays are jagged, and nothing here makes the rows equally long.
	/// </summary>
	public class MgdPlotGroupStyleDataDoubleMatrix : MgdPlotGroupStyleData
	{
		public enum MgdSettingType { InteractiveLinePoints, InteractivePoints, Dataset }

		public MgdSettingType SettingType { get; set; }

		/// <summary>One row a point.</summary>
		public double[][] SettingValue { get; set; }
	}

	public class MgdPlotGroupStyleDataDouble : MgdPlotGroupStyleData
	{
		public enum MgdSettingType { InteractiveLineSolidFrac, InteractiveElementFilter }

		public MgdSettingType SettingType { get; set; }

		public double SettingValue { get; set; }
	}
}
