namespace VelteLix
{
	/// <summary>
	/// The native mesh information node.
	/// </summary>
	public interface MeshNative : GeomInfoBase
	{
	}
}
