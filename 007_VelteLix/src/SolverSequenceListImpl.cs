using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Proxy for the list of solver sequences; creation and run are forwarded by name to the server.
	/// </summary>
	public class SolverSequenceListImpl : ModelEntityListImpl<SolverSequence>, SolverSequenceList
	{
		internal SolverSequenceListImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }

		public SolverSequence create(string tag)
		{
			return (SolverSequence) APIEngine.RunMethod(this, "create", 0, tag);
		}
		public SolverSequence create(string tag, string studyTag)
		{
			return (SolverSequence) APIEngine.RunMethod(this, "create", 0, tag, 0, studyTag);
		}
		public SolverSequence create(string tag, string studyTag, string variablesTag)
		{
			return (SolverSequence) APIEngine.RunMethod(this, "create", 0, tag, 0, studyTag, 0, variablesTag);
		}
		public void run()
		{
			APIEngine.RunMethod(this, "run");
		}
	}
}
