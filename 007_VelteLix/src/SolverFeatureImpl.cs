using VelteLix;
using VelteLix.ModelData;
using VelteLix.ModelData.Enums;
using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Proxy for a solver feature, including named sparse matrices and vectors held by the engine
	/// and referred to by mName.
	/// </summary>
	public class SolverFeatureImpl : PropFeatureImpl, SolverFeature
	{
		
		internal SolverFeatureImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation) { }
  		
		/// <summary>
		/// Code 13 marks the double array; row, col and val are sent as given, with no length check
		/// on the client.
		/// </summary>
		public void addSparseMatrixVal(string mName, int[] row, int[] col, double[] val)
		{
			APIEngine.RunMethod(this, "addSparseMatrixVal", 0, mName, 6, row, 6, col, 13, val );
		}
		public void addSparseMatrixValImag(string mName, int[] row, int[] col, double[] val)
		{
			APIEngine.RunMethod(this, "addSparseMatrixValImag", 0, mName, 6, row, 6, col, 13, val );
		}
		/// <summary>
		/// The result is cast to SolverFeature, so the engine must return a feature object.
		/// </summary>
		public SolverFeature clearXmesh()
		{
			return (SolverFeature) APIEngine.RunMethod(this, "clearXmesh" );
		}
		public SolverFeature create(string tag, string oper)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "create", 0, tag, 0, oper );
		}
		/// <summary>
		/// Code 3 sends isReal as a bool after the three int sizes; the order must match the engine
		/// signature.
		/// </summary>
		public void createSparseMatrix(string mName, int M, int N, int Nnz, bool isReal)
		{
			APIEngine.RunMethod(this, "createSparseMatrix", 0, mName, 5, M, 5, N, 5, Nnz, 3, isReal );
		}
		public void createVector(string mName, int M, bool isReal)
		{
			APIEngine.RunMethod(this, "createVector", 0, mName, 5, M, 3, isReal );
		}
		public SolverFeatureList feature()
		{
			return (SolverFeatureList) APIEngine.RunMethod(this, "feature" );
		}
		public SolverFeature feature(string tag)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "feature", 0, tag );
		}
		public int getM(string mName)
		{
			return (int) APIEngine.RunMethod(this, "getM", 0, mName );
		}
		public int getN(string mName)
		{
			return (int) APIEngine.RunMethod(this, "getN", 0, mName );
		}
		public int getNnz(string mName)
		{
			return (int) APIEngine.RunMethod(this, "getNnz", 0, mName );
		}
		public int[] getSparseMatrixCol(string mName)
		{
			return (int[]) APIEngine.RunMethod(this, "getSparseMatrixCol", 0, mName );
		}
		/// <summary>
		/// The block getters send start and stop as plain ints; their range is checked only by the
		/// engine, if at all.
		/// </summary>
		public int[] getSparseMatrixColBlock(string mName, int start, int stop)
		{
			return (int[]) APIEngine.RunMethod(this, "getSparseMatrixColBlock", 0, mName, 5, start, 5, stop );
		}
		public int[] getSparseMatrixRow(string mName)
		{
			return (int[]) APIEngine.RunMethod(this, "getSparseMatrixRow", 0, mName );
		}
		public int[] getSparseMatrixRowBlock(string mName, int start, int stop)
		{
			return (int[]) APIEngine.RunMethod(this, "getSparseMatrixRowBlock", 0, mName, 5, start, 5, stop );
		}
		public double[] getSparseMatrixVal(string mName)
		{
			return (double[]) APIEngine.RunMethod(this, "getSparseMatrixVal", 0, mName );
		}
		public double[] getSparseMatrixValBlock(string mName, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getSparseMatrixValBlock", 0, mName, 5, start, 5, stop );
		}
		public double[] getSparseMatrixValImag(string mName)
		{
			return (double[]) APIEngine.RunMethod(this, "getSparseMatrixValImag", 0, mName );
		}
		public double[] getSparseMatrixValImagBlock(string mName, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getSparseMatrixValImagBlock", 0, mName, 5, start, 5, stop );
		}
		public double[] getVector(string mName)
		{
			return (double[]) APIEngine.RunMethod(this, "getVector", 0, mName );
		}
		public double[] getVectorBlock(string mName, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getVectorBlock", 0, mName, 5, start, 5, stop );
		}
		public double[] getVectorImag(string mName)
		{
			return (double[]) APIEngine.RunMethod(this, "getVectorImag", 0, mName );
		}
		public double[] getVectorImagBlock(string mName, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getVectorImagBlock", 0, mName, 5, start, 5, stop );
		}
		public bool hasError()
		{
			return (bool) APIEngine.RunMethod(this, "hasError" );
		}
		public bool hasProblem()
		{
			return (bool) APIEngine.RunMethod(this, "hasProblem" );
		}
		public bool hasWarning()
		{
			return (bool) APIEngine.RunMethod(this, "hasWarning" );
		}
		public bool isReal(string mName)
		{
			return (bool) APIEngine.RunMethod(this, "isReal", 0, mName );
		}
		public SolverProblemFeatureList problem()
		{
			return (SolverProblemFeatureList) APIEngine.RunMethod(this, "problem" );
		}
		public SolverProblemFeature problem(string fname)
		{
			return (SolverProblemFeature) APIEngine.RunMethod(this, "problem", 0, fname );
		}
		public void setVector(string mName, double[] val)
		{
			APIEngine.RunMethod(this, "setVector", 0, mName, 13, val );
		}
		/// <summary>
		/// val goes before start here, the reverse of the getters' argument layout; swapping them
		/// changes the type codes sent.
		/// </summary>
		public void setVectorBlock(string mName, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setVectorBlock", 0, mName, 13, val, 5, start );
		}
		public void setVectorImag(string mName, double[] val)
		{
			APIEngine.RunMethod(this, "setVectorImag", 0, mName, 13, val );
		}
		public void setVectorImagBlock(string mName, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setVectorImagBlock", 0, mName, 13, val, 5, start );
		}
		public XmeshInfo xmeshInfo()
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo" );
		}
		public XmeshInfo xmeshInfo(string meshCase)
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo", 0, meshCase );
		}
	}
}
