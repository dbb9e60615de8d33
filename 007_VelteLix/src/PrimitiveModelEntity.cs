using System;

namespace VelteLix
{
	/// <summary>
	/// The interface is meant for all java objects to give access to its parent and the display string.
	/// </summary>
	public interface PrimitiveModelEntity
	{
		/// <summary>
		/// Returns the entity's container. 
		/// </summary>
		/// <returns> The container object (typically a ModelEntity object or a ModelEntityCollection object). </returns>
		PrimitiveModelEntity getContainer();

		/// <summary>
		/// Returns the display string for the object.
		/// </summary>
		/// <returns> The displayable String. </returns>
		String getDisplayString();
	}
}
