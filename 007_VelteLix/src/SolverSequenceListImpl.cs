/*
 * Forwards create and run on the list through APIEngine.RunMethod, each string argument tagged
 * PLString and sent in declared order. The three create overloads send one, two or three strings
 * under the same name and cast the reply to SolverSequence.
 */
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
			return (SolverSequence) APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag);
		}
		public SolverSequence create(string tag, string studyTag)
		{
			return (SolverSequence) APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, studyTag);
		}
		public SolverSequence create(string tag, string studyTag, string variablesTag)
		{
			return (SolverSequence) APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, studyTag, (int)APIConstants.PLString, variablesTag);
		}
		/// <summary>
		/// Sent with no arguments, as a call on the list object itself.
		/// </summary>
		public void run()
		{
			APIEngine.RunMethod(this, "run");
		}
	}
}
