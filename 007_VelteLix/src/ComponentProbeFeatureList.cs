namespace VelteLix
{
	/// <summary>
	/// The probes list of a model component.
	/// </summary>
	public interface ComponentProbeFeatureList : ProbeFeatureList
	{
	}
}
