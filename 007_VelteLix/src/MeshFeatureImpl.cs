/*
 * Presents an engine-side mesh feature as MeshFeature, forwarding every call by name through
 * APIEngine.RunMethod and casting the result to the requested wrapper type. Overloads without a
 * string return the whole list or selection wrapper. Overloads given a string pass it with a
 * PLString tag and return a single entry.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshFeatureImpl : GeomMeshFeatureImpl, MeshFeature
	{
	
		internal MeshFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
		
		public MeshFeature create(string tag, string oper)
		{
			return (MeshFeature)APIEngine.RunMethod(this, "create", new object[] {(int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper});
		}
		
		public void expand()
		{
			APIEngine.RunMethod(this, "expand");
		}
		
		public MeshFeatureList feature()
		{
			return (MeshFeatureList)APIEngine.RunMethod(this, "feature");
		}
		
		public MeshFeature feature(string tag)
		{
			return (MeshFeature)APIEngine.RunMethod(this, "feature", new object[] {(int)APIConstants.PLString, tag});
		}
		
		public void importData()
		{
			APIEngine.RunMethod(this, "importData");
		}
		
		public MeshProblemFeatureList problem()
		{
			return (MeshProblemFeatureList)APIEngine.RunMethod(this, "problem");
		}
		
		public MeshProblemFeature problem(string tag)
		{
			return (MeshProblemFeature)APIEngine.RunMethod(this, "problem", new object[] {(int)APIConstants.PLString, tag});
		}
		
		public MeshSelection selection()
		{
			return (MeshSelection)APIEngine.RunMethod(this, "selection");
		}
		
		/// <summary>
		/// The return type changes with the overload: MeshSelection without a name, LocalSelection
		/// with one.
		/// </summary>
		public LocalSelection selection(string name)
		{
			return (LocalSelection)APIEngine.RunMethod(this, "selection", new object[] {(int)APIConstants.PLString, name});
		}
	}
}
