using System;

namespace VelteLix
{
	/// <summary>
	/// High-level list class for shapes in Rennetor.
	/// </summary>
	public interface ShapeList: ModelEntityList<Shape>
	{
		/// <summary>
		/// The second argument is the tag of a frame, not a type.
		/// </summary>
		Shape create(String tag, String frameTag);
	}
}
