/*
 * Node-level view of Xmesh data that returns coordinate, dof and dof-name arrays from engine calls
 * taking no arguments, each cast to its declared type.
 */
using VelteLix.Engine;

namespace VelteLix
{
	public class XmeshInfoNodesImpl : PrimitiveModelEntityImpl, XmeshInfoNodes
	{
		internal XmeshInfoNodesImpl(int ModelID, int ObjectID, int[] ObjectLocation)
			: base(ModelID, ObjectID, ObjectLocation)
		{
		}




		public double[][] coords()
		{
			return (double[][])APIEngine.RunMethod(this, "coords");
		}

		public string[] dofNames()
		{
			return (string[])APIEngine.RunMethod(this, "dofNames");
		}

		public int[][] dofs()
		{
			return (int[][])APIEngine.RunMethod(this, "dofs");
		}

		/// <summary>
		/// gCoords and coords both return double[][], but they call separate engine method names.
		/// </summary>
		public double[][] gCoords()
		{
			return (double[][])APIEngine.RunMethod(this, "gCoords");
		}


	}

}
