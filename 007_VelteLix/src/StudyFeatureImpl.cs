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
			return (bool) APIEngine.RunMethod(this, "activate", 0, physics);
		}
		public StudyFeature activate(string physics, bool state)
		{
			return (StudyFeature) APIEngine.RunMethod(this, "activate", 0, physics, 3, state);
		}
		public string discretization(string physics)
		{
			return (string) APIEngine.RunMethod(this, "discretization", 0, physics);
		}
		public StudyFeature discretization(string physics, string disc)
		{
			return (StudyFeature) APIEngine.RunMethod(this, "discretization", 0, physics, 0, disc);
		}
		public string mesh(string geom)
		{
			return (string) APIEngine.RunMethod(this, "mesh", 0, geom);
		}
		public StudyFeature mesh(string geom, string mesh)
		{
			return (StudyFeature) APIEngine.RunMethod(this, "mesh", 0, geom, 0, mesh);
		}
		public MultigridLevelList mglevel()
		{
			return (MultigridLevelList) APIEngine.RunMethod(this, "mglevel");
		}
		public MultigridLevel mglevel(string level)
		{
			return (MultigridLevel) APIEngine.RunMethod(this, "mglevel", 0, level);
		}
		public string type()
		{
			return (string) APIEngine.RunMethod(this, "type");
		}
	}
}
