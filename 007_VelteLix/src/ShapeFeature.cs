using System;

namespace VelteLix
{
	/// <summary>
	/// A high-level API for a shape feature in Rennetor.
	/// </summary>
	public interface ShapeFeature: PropFeature, StudyContainer
	{
		/// <summary>
		/// These three set overloads are redeclared with new to return ShapeFeature. The other set
		/// overloads still return PropFeature.
		/// </summary>
		new ShapeFeature set(String name, String value);
		new ShapeFeature set(String name, String[] value);
		new ShapeFeature set(String name, int value);
		String shape();
	}
}
