/*
 * Adds solver-specific calls to a property feature list for creating, naming and reordering
 * features. Each call is forwarded with its name and typed argument pairs to APIEngine.RunMethod
 * and, where it returns a value, cast to the declared type.
 */
using VelteLix;
using VelteLix.ModelData;
using VelteLix.ModelData.Enums;
using VelteLix.Engine;

namespace VelteLix
{
	public class SolverFeatureListImpl : PropFeatureListImpl<PropFeature>, SolverFeatureList
	{
		
		internal SolverFeatureListImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation) { }
  		
		
		public SolverFeature create(string tag, string type)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, type );
		}
		public string[] problemNames()
		{
			return (string[]) APIEngine.RunMethod(this, "problemNames" );
		}
		public void move(string tag, int newPosition)
		{
			APIEngine.RunMethod(this, "move", (int)APIConstants.PLString, tag, (int)APIConstants.PLInt, newPosition );
		}
	}
}
