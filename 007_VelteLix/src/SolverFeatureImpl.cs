/*
 * Exposes a solver feature: sparse matrices and vectors addressed by the name mName, child
 * features and problem features, status flags and xmesh information. Every method passes this
 * object, its own name as a string, and each argument after its APIConstants type code to
 * APIEngine.RunMethod. Methods with a result cast the returned object; void methods discard it. No
 * matrix or vector data is stored in this class, because it declares no fields.
 */
using VelteLix;
using VelteLix.ModelData;
using VelteLix.ModelData.Enums;
using VelteLix.Engine;

namespace VelteLix
{
	public class SolverFeatureImpl : PropFeatureImpl, SolverFeature
	{
		
		/// <summary>
		/// Internal constructor; the three identifiers go unchanged to PropFeatureImpl.
		/// </summary>
		internal SolverFeatureImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation) { }
  		
		/// <summary>
		/// row, col and val go as three separate vector pairs, and this method does not compare
		/// their lengths, so element i of each array is passed along exactly as given.
		/// </summary>
		public void addSparseMatrixVal(string mName, int[] row, int[] col, double[] val)
		{
			APIEngine.RunMethod(this, "addSparseMatrixVal", (int)APIConstants.PLString, mName, (int)APIConstants.PLIntVector, row, (int)APIConstants.PLIntVector, col, (int)APIConstants.PLDoubleVector, val );
		}
		/// <summary>
		/// Same argument layout as addSparseMatrixVal, sent under the name addSparseMatrixValImag.
		/// </summary>
		public void addSparseMatrixValImag(string mName, int[] row, int[] col, double[] val)
		{
			APIEngine.RunMethod(this, "addSparseMatrixValImag", (int)APIConstants.PLString, mName, (int)APIConstants.PLIntVector, row, (int)APIConstants.PLIntVector, col, (int)APIConstants.PLDoubleVector, val );
		}
		/// <summary>
		/// Returns the SolverFeature produced by the call, cast from the engine's result.
		/// </summary>
		public SolverFeature clearXmesh()
		{
			return (SolverFeature) APIEngine.RunMethod(this, "clearXmesh" );
		}
		public SolverFeature create(string tag, string oper)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper );
		}
		/// <summary>
		/// Sends the dimensions M and N and the count Nnz as PLInt pairs and isReal as a PLBoolean
		/// pair; nothing is returned to the caller.
		/// </summary>
		public void createSparseMatrix(string mName, int M, int N, int Nnz, bool isReal)
		{
			APIEngine.RunMethod(this, "createSparseMatrix", (int)APIConstants.PLString, mName, (int)APIConstants.PLInt, M, (int)APIConstants.PLInt, N, (int)APIConstants.PLInt, Nnz, (int)APIConstants.PLBoolean, isReal );
		}
		public void createVector(string mName, int M, bool isReal)
		{
			APIEngine.RunMethod(this, "createVector", (int)APIConstants.PLString, mName, (int)APIConstants.PLInt, M, (int)APIConstants.PLBoolean, isReal );
		}
		/// <summary>
		/// The parameterless overload returns the whole SolverFeatureList, while feature(tag)
		/// passes the tag as a PLString and returns one SolverFeature; problem below follows the
		/// same pattern.
		/// </summary>
		public SolverFeatureList feature()
		{
			return (SolverFeatureList) APIEngine.RunMethod(this, "feature" );
		}
		public SolverFeature feature(string tag)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "feature", (int)APIConstants.PLString, tag );
		}
		public int getM(string mName)
		{
			return (int) APIEngine.RunMethod(this, "getM", (int)APIConstants.PLString, mName );
		}
		public int getN(string mName)
		{
			return (int) APIEngine.RunMethod(this, "getN", (int)APIConstants.PLString, mName );
		}
		public int getNnz(string mName)
		{
			return (int) APIEngine.RunMethod(this, "getNnz", (int)APIConstants.PLString, mName );
		}
		public int[] getSparseMatrixCol(string mName)
		{
			return (int[]) APIEngine.RunMethod(this, "getSparseMatrixCol", (int)APIConstants.PLString, mName );
		}
		/// <summary>
		/// start and stop go as PLInt pairs with no range check in this method; every Block getter
		/// below uses the same name, start and stop layout.
		/// </summary>
		public int[] getSparseMatrixColBlock(string mName, int start, int stop)
		{
			return (int[]) APIEngine.RunMethod(this, "getSparseMatrixColBlock", (int)APIConstants.PLString, mName, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop );
		}
		public int[] getSparseMatrixRow(string mName)
		{
			return (int[]) APIEngine.RunMethod(this, "getSparseMatrixRow", (int)APIConstants.PLString, mName );
		}
		public int[] getSparseMatrixRowBlock(string mName, int start, int stop)
		{
			return (int[]) APIEngine.RunMethod(this, "getSparseMatrixRowBlock", (int)APIConstants.PLString, mName, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop );
		}
		public double[] getSparseMatrixVal(string mName)
		{
			return (double[]) APIEngine.RunMethod(this, "getSparseMatrixVal", (int)APIConstants.PLString, mName );
		}
		public double[] getSparseMatrixValBlock(string mName, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getSparseMatrixValBlock", (int)APIConstants.PLString, mName, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop );
		}
		public double[] getSparseMatrixValImag(string mName)
		{
			return (double[]) APIEngine.RunMethod(this, "getSparseMatrixValImag", (int)APIConstants.PLString, mName );
		}
		public double[] getSparseMatrixValImagBlock(string mName, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getSparseMatrixValImagBlock", (int)APIConstants.PLString, mName, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop );
		}
		public double[] getVector(string mName)
		{
			return (double[]) APIEngine.RunMethod(this, "getVector", (int)APIConstants.PLString, mName );
		}
		public double[] getVectorBlock(string mName, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getVectorBlock", (int)APIConstants.PLString, mName, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop );
		}
		public double[] getVectorImag(string mName)
		{
			return (double[]) APIEngine.RunMethod(this, "getVectorImag", (int)APIConstants.PLString, mName );
		}
		public double[] getVectorImagBlock(string mName, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getVectorImagBlock", (int)APIConstants.PLString, mName, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop );
		}
		/// <summary>
		/// hasError, hasProblem and hasWarning each send no arguments and cast the returned object
		/// to bool.
		/// </summary>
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
		/// <summary>
		/// Sends only the matrix name and casts the result to bool.
		/// </summary>
		public bool isReal(string mName)
		{
			return (bool) APIEngine.RunMethod(this, "isReal", (int)APIConstants.PLString, mName );
		}
		public SolverProblemFeatureList problem()
		{
			return (SolverProblemFeatureList) APIEngine.RunMethod(this, "problem" );
		}
		public SolverProblemFeature problem(string fname)
		{
			return (SolverProblemFeature) APIEngine.RunMethod(this, "problem", (int)APIConstants.PLString, fname );
		}
		public void setVector(string mName, double[] val)
		{
			APIEngine.RunMethod(this, "setVector", (int)APIConstants.PLString, mName, (int)APIConstants.PLDoubleVector, val );
		}
		/// <summary>
		/// The block setters take val before start, and their type-code pairs follow that order:
		/// PLDoubleVector first, then PLInt.
		/// </summary>
		public void setVectorBlock(string mName, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setVectorBlock", (int)APIConstants.PLString, mName, (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start );
		}
		public void setVectorImag(string mName, double[] val)
		{
			APIEngine.RunMethod(this, "setVectorImag", (int)APIConstants.PLString, mName, (int)APIConstants.PLDoubleVector, val );
		}
		public void setVectorImagBlock(string mName, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setVectorImagBlock", (int)APIConstants.PLString, mName, (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start );
		}
		/// <summary>
		/// Both xmeshInfo overloads return XmeshInfo; this one sends no arguments, and the next
		/// adds meshCase as a PLString.
		/// </summary>
		public XmeshInfo xmeshInfo()
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo" );
		}
		public XmeshInfo xmeshInfo(string meshCase)
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo", (int)APIConstants.PLString, meshCase );
		}
	}
}
