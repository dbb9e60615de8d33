namespace VelteLix
{
	/// <summary>
	/// A cumulative selection: a geometric selection feature that other features add to.
	/// </summary>
	public interface CumulativeSelection : GeomObjectSelectionFeature
	{
	}
}
