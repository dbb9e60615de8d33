using System;

namespace VelteLix
{
	/// <summary>
	/// Matrices and vectors are addressed by name (mName) and have to be created first, with
	/// createSparseMatrix or createVector.
	/// </summary>
	public interface SolverFeature: PropFeature
	{
		/// <summary>
		/// Adds real values in a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <param name="row"> The rows to add values in. </param>
		/// <param name="col"> The columns to add values in. </param>
		/// <param name="val"> The values to add. </param>
		void addSparseMatrixVal(String mName, int[] row, int[] col, double[] val);

		/// <summary>
		/// Adds imaginary values in a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <param name="row"> The rows to add values in. </param>
		/// <param name="col"> The columns to add values in. </param>
		/// <param name="val"> The values to add. </param>
		void addSparseMatrixValImag(String mName, int[] row, int[] col, double[] val);

		/// <summary>
		/// Calls the clearXmesh method in the SolverFeature object.
		/// </summary>
		/// <returns> The solver feature to use in RENNETOR. </returns>
		SolverFeature clearXmesh();

		/// <summary>
		/// Calls the create method in the SolverFeature object.
		/// </summary>
		/// <param name="tag"> The name of the solver function </param>
		/// <param name="oper"> The type of solver </param>
		/// <returns> The solver feature to use in RENNETOR. </returns>
		SolverFeature create(String tag, String oper);

		/// <summary>
		/// Creates a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <param name="M"> The size of the row-dimension. </param>
		/// <param name="N"> The size of the column-dimension. </param>
		/// <param name="Nnz"> The number of entries in the nz dimension. </param>
		/// <param name="isReal"> True if the values are real, false if they are imaginary. </param>
		void createSparseMatrix(String mName, int M, int N, int Nnz, Boolean isReal);

		/// <summary>
		/// Creates a vector.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <param name="M"> The size of the row-dimension. </param>
		/// <param name="isReal"> True if the values are real, false if they are imaginary. </param>
		void createVector(String mName, int M, Boolean isReal);

		/// <summary>
		/// Calls the feature method in the SolverFeature object.
		/// </summary>
		/// <returns> The solver feature list to use in RENNETOR. </returns>
		SolverFeatureList feature();

		/// <summary>
		/// Calls the feature method in the SolverFeature object.
		/// </summary>
		/// <param name="tag"> name of solver </param>
		/// <returns> The solver feature to use in RENNETOR. </returns>
		SolverFeature feature(String tag);

		/// <summary>
		/// Gets the row-dimension of sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <returns> The size of the row-dimension. </returns>
		int getM(String mName);

		/// <summary>
		/// Gets the column-dimension of sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <returns> The size of column-dimension. </returns>
		int getN(String mName);

		/// <summary>
		/// Gets the nz-dimension of sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <returns> The number of entries in the nz dimension. </returns>
		int getNnz(String mName);

		/// <summary>
		/// Gets the col of a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <returns> The col. </returns>
		int[] getSparseMatrixCol(String mName);

		/// <summary>
		/// Gets the col of a certain block in a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <param name="start"> The start index for the cols to get. </param>
		/// <param name="stop"> The stop index for the cols to get. </param>
		/// <returns> The col. </returns>
		int[] getSparseMatrixColBlock(String mName, int start, int stop);

		/// <summary>
		/// Gets the row of a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <returns> The row. </returns>
		int[] getSparseMatrixRow(String mName);

		/// <summary>
		/// Gets the row of a certain block in a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <param name="start"> The start index for the rows to get. </param>
		/// <param name="stop"> The stop index for the rows to get. </param>
		/// <returns> The row. </returns>
		int[] getSparseMatrixRowBlock(String mName, int start, int stop);

		/// <summary>
		/// Gets the real values in a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <returns> The values. </returns>
		double[] getSparseMatrixVal(String mName);

		/// <summary>
		/// Gets the real values in a sparse matrix for a certain block.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <param name="start"> The start index for the values to get. </param>
		/// <param name="stop"> The stop index for the values to get. </param>
		/// <returns> The values. </returns>
		double[] getSparseMatrixValBlock(String mName, int start, int stop);

		/// <summary>
		/// Gets the imaginary values in a sparse matrix.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <returns> The values. </returns>
		double[] getSparseMatrixValImag(String mName);

		/// <summary>
		/// Gets the imaginary values in a sparse matrix for a certain block.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <param name="start"> The start index for the values to get. </param>
		/// <param name="stop"> The stop index for the values to get. </param>
		/// <returns> The values. </returns>
		double[] getSparseMatrixValImagBlock(String mName, int start, int stop);

		/// <summary>
		/// Gets the real values in a vector.
		/// </summary>
		/// <param name="mName"> The name of the vector. </param>
		/// <returns> The values. </returns>
		double[] getVector(String mName);

		/// <summary>
		/// Gets the real values in a certain block of a vector.
		/// </summary>
		/// <param name="mName"> The name of the vector. </param>
		/// <param name="start"> The start index for the values to get. </param>
		/// <param name="stop"> The stop index for the values to get. </param>
		/// <returns> The values. </returns>
		double[] getVectorBlock(String mName, int start, int stop);

		/// <summary>
		/// Gets the imaginary values in a vector.
		/// </summary>
		/// <param name="mName"> The name of the vector. </param>
		/// <returns> The values. </returns>
		double[] getVectorImag(String mName);

		/// <summary>
		/// Gets the imaginary values in a certain block of a vector.
		/// </summary>
		/// <param name="mName"> The name of the vector. </param>
		/// <param name="start"> The start index for the values to get. </param>
		/// <param name="stop"> The stop index for the values to get. </param>
		/// <returns> The values. </returns>
		double[] getVectorImagBlock(String mName, int start, int stop);

		/// <summary>
		/// Checks if the solver feature has any errors.
		/// </summary>
		/// <returns> True if there are errors, otherwise false. </returns>
		Boolean hasError();

		/// <summary>
		/// Checks if the solver feature has any problems, either errors or warnings.
		/// </summary>
		/// <returns> True if there are problems, otherwise false. </returns>
		Boolean hasProblem();

		/// <summary>
		/// Checks if the solver feature has any warnings.
		/// </summary>
		/// <returns> True if there are warnings, otherwise false. </returns>
		Boolean hasWarning();

		/// <summary>
		/// Checks if the sparse matrix contains real values.
		/// </summary>
		/// <param name="mName"> The name of the sparse matrix. </param>
		/// <returns> True if the sparse matrix contains real valus, false otherwise. </returns>
		Boolean isReal(String mName);

		/// <summary>
		/// Access all problem features. 
		/// </summary>
		/// <returns> The problem feature list </returns>
		SolverProblemFeatureList problem();

		/// <summary>
		/// Access a problem features. 
		/// </summary>
		/// <param name="fname"> The tag of the problem feature to find. </param>
		/// <returns> The problem feature list </returns>
		SolverProblemFeature problem(String fname);

		/// <summary>
		/// Sets the real values in a vector.
		/// </summary>
		/// <param name="mName"> The name of the vector. </param>
		/// <param name="val"> The values. </param>
		void setVector(String mName, double[] val);

		/// <summary>
		/// Sets the real values in a certain block of a vector.
		/// </summary>
		/// <param name="mName"> The name of the vector. </param>
		/// <param name="val"> The values. </param>
		/// <param name="start"> The start index for the values to set. </param>
		void setVectorBlock(String mName, double[] val, int start);

		/// <summary>
		/// Sets the imaginary values in a vector.
		/// </summary>
		/// <param name="mName"> The name of the vector. </param>
		/// <param name="val"> The values. </param>
		void setVectorImag(String mName, double[] val);

		/// <summary>
		/// Sets the imaginary values in a certain block of a vector.
		/// </summary>
		/// <param name="mName"> The name of the vector. </param>
		/// <param name="val"> The values. </param>
		/// <param name="start"> The start index for the values to set. </param>
		void setVectorImagBlock(String mName, double[] val, int start);

		/// <summary>
		/// Returns the XmeshInfo for the default mesh case of this solver. 
		/// </summary>
		/// <returns> XmeshInfo </returns>
		XmeshInfo xmeshInfo();

		/// <summary>
		/// Returns the XmeshInfo for the spcified mesh case of this solver. 
		/// </summary>
		/// <param name="meshCase"> Name of the mesh case. </param>
		/// <returns> XmeshInfo </returns>
		XmeshInfo xmeshInfo(String meshCase);
	}
}
