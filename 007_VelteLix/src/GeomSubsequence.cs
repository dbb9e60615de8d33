namespace VelteLix
{
	/// <summary>
	/// A geometry sequence called from another one.
	/// </summary>
	public interface GeomSubsequence : GeomSequence
	{
	}
}
