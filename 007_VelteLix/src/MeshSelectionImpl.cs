/*
 * Extends LocalSelectionImpl with mesh-specific calls, each forwarded by name to
 * APIEngine.RunMethod.
 */
using System;
using VelteLix.Engine;

namespace VelteLix
{
	public class MeshSelectionImpl : LocalSelectionImpl, MeshSelection
	{
	
		internal MeshSelectionImpl(int ModelID, int ObjectID, int[] ObjectLocation) 
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}
		
		public bool isRemaining()
		{
			return (bool)APIEngine.RunMethod(this, "isRemaining");
		}
		
		public String mesh()
		{
			// Without an argument the result is read as a String; passing a tag to the overload
			// below returns a MeshSelection instead.
			return (String)APIEngine.RunMethod(this, "mesh");
		}
		
		public MeshSelection mesh(string tag)
		{
			return (MeshSelection)APIEngine.RunMethod(this, "mesh", new object[] {(int)APIConstants.PLString, tag});
		}
		
		public void remaining()
		{
			APIEngine.RunMethod(this, "remaining");
		}
	}
}
