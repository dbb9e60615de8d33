/*
 * Element-level view of Xmesh data. Each method takes no arguments, calls the engine under its own
 * name and casts the result to a jagged int or double array or to a string array.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class XmeshInfoElementsImpl : PrimitiveModelEntityImpl, XmeshInfoElements
	{
		internal XmeshInfoElementsImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		/// <summary>
		/// A null engine result passes through the cast as null, so check it before indexing.
		/// </summary>
		public int[][] dofs()
		{
			return (int[][])APIEngine.RunMethod(this, "dofs");
		}

		public double[][] localCoords()
		{
			return (double[][])APIEngine.RunMethod(this, "localCoords");
		}

		public double[][] localDofCoords()
		{
			return (double[][])APIEngine.RunMethod(this, "localDofCoords");
		}

		public string[] localDofNames()
		{
			return (string[])APIEngine.RunMethod(this, "localDofNames");
		}

		public int[][] nodes()
		{
			return (int[][])APIEngine.RunMethod(this, "nodes");
		}


	}

}
