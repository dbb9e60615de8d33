using System;

namespace VelteLix
{
	/// <summary>
	/// All getData, getReal and getImag variants index the result the same way: expression first,
	/// then location, then data point. The optional outersolnum picks the outer solution set.
	/// </summary>
	public interface NumericalFeature: ResultBaseFeature
	{
		/// <summary>
		/// Appends a new result element to the data
		/// </summary>
		void appendResult();

		/// <summary>
		/// Computes the original result data for the top level
		/// </summary>
		/// <returns> array with [expression][location point][data point] </returns>
		double[][][] computeResult();

		/// <summary>
		/// An instance of the NumericalFeatureList.
		/// </summary>
		/// <returns> An instance of the NumericalFeatureList. </returns>
		NumericalFeatureList feature();

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a three dimensional array and accesed the following way:
		///
		///  \tipatet{ 
		///        results [] [] [];
		///
		///  expression index   location index  data index 
		///  }
		/// </summary>
		/// <returns> the result data of the NumericalFeature. </returns>
		double[][][] getComplex();

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a three dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///         results [] [] [];
		///
		///        expression index   location index  data index  
		///    }
		/// </summary>
		/// <param name="columnwise"> if data should be transposed </param>
		/// <returns> the result data of the NumericalFeature. </returns>
		double[][][] getComplex(Boolean columnwise);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a three dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [] [];
		///
		///        expression index   location index  data index 
		///    }
		///  </summary>
		/// <param name="outersolnum"> the number of the outer solution set </param>
		/// <returns> the result data of the NumericalFeature. </returns>
		double[][][] getComplex(int outersolnum);

		/// <summary>
		///  Gets the result data of the NumericalFeature. The data is
		/// located in a three dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [] [];
		///
		///        expression index   location index  data index 
		///    }
		///  </summary>
		/// <param name="columnwise"> if data should be transposed </param>
		/// <param name="outersolnum"> the number of the outer solution set </param>
		/// <returns> the result data of the NumericalFeature </returns>
		double[][][] getComplex(Boolean columnwise, int outersolnum);

		/// <summary>
		/// Gets the original coordinates of the feature
		/// \tipatet{ 
		/// results [] [];
		///
		/// expression index   location index 
		/// }
		/// </summary>
		/// <returns> array[spacedim][locationindex] with the coordinates </returns>
		double[][] getCoordinates();

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a three dimensional array and accesed the following way:
		///
		///  \tipatet{ 
		///      results [] [] [];
		///
		///      expression index   location index  data index 
		///  }
		/// </summary>
		/// <returns> the result data of the NumericalFeature. </returns>
		double[][][] getData();

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in an array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [];
		///
		///        location index  data index 
		///    }
		/// </summary>
		/// <param name="expressionIndex"> the index of the expression in the expr array </param>
		/// <returns> the result data of the NumericalFeature. </returns>
		double[][] getData(int expressionIndex);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [];
		///
		///        data point  index   value 
		///    }
		/// </summary>
		/// <returns> the elements </returns>
		int[][] getElements();

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results[][] ;
		///
		///        location index   data index 
		///    }
		/// </summary>
		/// <returns> the imag result data. </returns>
		double[][] getImag();

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [];
		///
		///        location index   data index 
		///    }
		/// </summary>
		/// <param name="outersolnum"> the number of the outer solution set </param>
		/// <returns> the imag result data. </returns>
		double[][] getImag(int outersolnum);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [];
		///
		///        location index   data index 
		///    }
		/// </summary>
		/// <param name="allocate">  tells if the array should be allocated beforehand. </param>
		/// <param name="columnwise"> flag if accesed columnwise </param>
		/// <returns> the imag result data. </returns>
		double[][] getImag(Boolean allocate, Boolean columnwise);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		/// 
		///    \tipatet{ 
		///        results [] [];
		///
		///        location index   data index
		///    }
		/// </summary>
		/// <param name="allocate">param can be used to allocate the results array before reading the data </param>
		/// <param name="columnwise"> flag if results array should be transposed </param>
		/// <param name="outersolnum"> the number of the outer solution set </param>
		/// <returns> the imag result data. </returns>
		double[][] getImag(Boolean allocate, Boolean columnwise, int outersolnum);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a three dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [] [];
		///
		///        expression index   location index  data index 
		///    }
		/// </summary>
		/// <returns> the imag result data. </returns>
		double[][][] getImagData();

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in an array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [];
		///   
		///        location index   data index 
		///    }
		/// </summary>
		/// <param name="expressionIndex"> the index of the expression in the expr array </param>
		/// <returns> the result data of the NumericalFeature. </returns>
		double[][] getImagData(int expressionIndex);

		/// <summary>
		/// Gets the number of data points (used columns in the data arrays)
		/// for this evaluation. Can change from evaluation to evaluation.
		/// </summary>
		/// <returns> number of data points </returns>
		int getNData();

		/// <summary>
		/// Gets the number of data points (used columns in the data arrays)
		/// for this evaluation. Can change from evaluation to evaluation.
		/// </summary>
		/// <param name="outersolnum"> the number of the outer solution set </param>
		/// <returns> number of data points </returns>
		int getNData(int outersolnum);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [];
		///
		///        location index   data index 
		///    }
		/// </summary>
		/// <returns> the result data. </returns>
		double[][] getReal();

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [1] [2];
		///
		///        expression index   location index 
		///    }
		/// </summary>
		/// <param name="columnwise"> flag if accesed columnwise </param>
		/// <returns> the result data. </returns>
		double[][] getReal(Boolean columnwise);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [];
		///
		///        location index   data index 
		///    }
		/// </summary>
		/// <param name="outersolnum"> the number of the outer solution set </param>
		/// <returns> the result data. </returns>
		double[][] getReal(int outersolnum);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a two dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] [];
		///
		///        location index   data index 
		///    }
		/// </summary>
		/// <param name="columnwise"> flag if accesed columnwise </param>
		/// <param name="outersolnum"> the number of the outer solution set </param>
		/// <returns> the result data. </returns>
		double[][] getReal(Boolean columnwise, int outersolnum);

		/// <summary>
		/// Gets the result data of the NumericalFeature. The data is
		/// located in a one dimensional array and accesed the following way:
		///
		///    \tipatet{ 
		///        results [] ;
		///
		///        location index 
		///    }
		/// </summary>
		/// <returns> the result data. </returns>
		int[] getVertexElements();

		/// <summary>
		/// Checks if the results contain a singe complex value
		/// </summary>
		/// <returns> if complex </returns>
		Boolean isComplex();

		/// <summary>
		/// Checks if the results for a solution contain a singe complex value
		/// </summary>
		/// <param name="outersolnum"> the number of the outer solution set </param>
		/// <returns> if complex </returns>
		Boolean isComplex(int outersolnum);

		/// <summary>
		/// Runs the NumericalFeature to rebuild the set of computer results.
		/// </summary>
		void run();

		/// <summary>
		///  Sets the original coordinates of the feature
		/// </summary>
		/// <param name="value"> a vector holding new values for the coordinates of the result data </param>
		void setInterpolationCoordinates(double[][] value);

		/// <summary>
		///  Sets the original results computed with the feature
		/// </summary>
		void setResult();
	}
}
