using System;

namespace VelteLix
{
	/// <summary>
	/// A high-level object for probes.
	/// </summary>
	public interface ProbeFeature: PropFeature
	{
		/// <summary>
		/// Create a new probe
		/// </summary>
		/// <param name="tag"> the tag to create </param>
		/// <param name="oper"> the feature id (type of probe) </param>
		/// <returns> the new probe </returns>
		ProbeFeature create(String tag, String oper);
		/// <summary>
		/// Access all Probe features
		/// </summary>
		/// <returns> the Probe feature list </returns>
		ProbeFeatureList feature();
		/// <summary>
		/// Get a Probe Feature object based on a string specifying a name. 
		/// </summary>
		/// <param name="tag"> the entity name </param>
		/// <returns> the feature </returns>
		ProbeFeature feature(String tag);
		/// <summary>
		/// Feature information for this probe, as a whole list or by tag.
		/// </summary>
		VelteLix.PhysicsPkg.FeatureInfoList featureInfo();
		VelteLix.PhysicsPkg.FeatureInfo featureInfo(String tag);
		/// <summary>
		/// The result is generated from the named solution.
		/// </summary>
		void genResult(String solution);
		/// <summary>
		/// Selection with a given name. The inherited selection() takes no name.
		/// </summary>
		LocalSelection selection(String name);
	}
}
