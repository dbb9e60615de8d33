/*
 * Forwards each member to APIEngine.RunMethod with its name and tagged arguments, then casts the
 * reply. Members come in pairs under one name: the one-argument form casts the reply to the
 * current value's type (bool or string), and the two-argument form sends a new value and casts to
 * StudyFeature.
 */
using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Proxy for a study step; every call is forwarded by name to the server.
	/// </summary>
	public class StudyFeatureImpl : PropFeatureImpl, StudyFeature
	{
		internal StudyFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }

		public bool activate(string physics)
		{
			return (bool) APIEngine.RunMethod(this, "activate", (int)APIConstants.PLString, physics);
		}
		/// <summary>
		/// state is tagged PLBoolean; the reply is cast to StudyFeature, not bool, so any other
		/// reply type throws InvalidCastException.
		/// </summary>
		public StudyFeature activate(string physics, bool state)
		{
			return (StudyFeature) APIEngine.RunMethod(this, "activate", (int)APIConstants.PLString, physics, (int)APIConstants.PLBoolean, state);
		}
		public string discretization(string physics)
		{
			return (string) APIEngine.RunMethod(this, "discretization", (int)APIConstants.PLString, physics);
		}
		public StudyFeature discretization(string physics, string disc)
		{
			return (StudyFeature) APIEngine.RunMethod(this, "discretization", (int)APIConstants.PLString, physics, (int)APIConstants.PLString, disc);
		}
		public string mesh(string geom)
		{
			return (string) APIEngine.RunMethod(this, "mesh", (int)APIConstants.PLString, geom);
		}
		public StudyFeature mesh(string geom, string mesh)
		{
			return (StudyFeature) APIEngine.RunMethod(this, "mesh", (int)APIConstants.PLString, geom, (int)APIConstants.PLString, mesh);
		}
		/// <summary>
		/// The form with no argument casts to MultigridLevelList, the string form to a single
		/// MultigridLevel.
		/// </summary>
		public MultigridLevelList mglevel()
		{
			return (MultigridLevelList) APIEngine.RunMethod(this, "mglevel");
		}
		public MultigridLevel mglevel(string level)
		{
			return (MultigridLevel) APIEngine.RunMethod(this, "mglevel", (int)APIConstants.PLString, level);
		}
		public string type()
		{
			return (string) APIEngine.RunMethod(this, "type");
		}
	}
}
