using System;

namespace VelteLix
{
	/// <summary>
	/// List with shape features.
	/// </summary>
	public interface ShapeFeatureList: PropFeatureList<ShapeFeature>
	{
		/// <summary>
		/// Same create signature as Shape.create(tag, sfname).
		/// </summary>
		ShapeFeature create(String tag, String sfname);
	}
}
