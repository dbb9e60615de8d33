namespace VelteLix
{
	/// <summary>
	/// This interface gives the signature for versions of feature CompModelEntities
	/// containing a selection.
	/// </summary>
	public interface SelectionEntity: ModelEntity, SelectionContainer
	{
		/// <summary>
		/// Selects a Selection.
		/// </summary>
		/// <returns> The selection feature. </returns>
		LocalSelection selection();
	}
}
