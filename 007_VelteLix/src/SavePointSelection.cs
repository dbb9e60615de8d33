namespace VelteLix
{
	/// <summary>
	/// A selection of a save point.
	/// </summary>
	public interface SavePointSelection : SelectionFeature
	{
	}
}
