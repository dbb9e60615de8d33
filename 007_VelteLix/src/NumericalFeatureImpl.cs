/*
 * Exposes result queries for one identified object by sending each call to APIEngine.RunMethod,
 * with its method name and any tagged arguments, and casting the returned object to the declared
 * array, int or bool type. Overloads with the same name differ only in which of columnwise,
 * allocate and outersolnum they pass, and in the order those values appear in the argument array.
 * The class keeps no fields of its own, so every answer comes from RunMethod.
 */
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PropertyPkg;
using VelteLix.SelectionPkg;
using VelteLix.SolverPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the NumericalFeature interface.
	/// </summary>
	public class NumericalFeatureImpl : ResultBaseFeatureImpl, NumericalFeature
	{

		internal NumericalFeatureImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public void appendResult()
		{
			// Calls with no arguments use the two-parameter RunMethod form and send only the
			// method name.
			APIEngine.RunMethod(this, "appendResult");
		}

		public double[][][] computeResult()
		{
			// The cast to double[][][] throws InvalidCastException if RunMethod returns an object
			// of another type; the same holds for every cast in this class.
			return (double[][][])APIEngine.RunMethod(this, "computeResult");
		}

		public NumericalFeatureList feature()
		{
			return (NumericalFeatureList)APIEngine.RunMethod(this, "feature");
		}

		public double[][][] getComplex()
		{
			return (double[][][])APIEngine.RunMethod(this, "getComplex");
		}

		public double[][][] getComplex(bool columnwise)
		{
			// The bool is tagged CallBool and the int in the next overload is tagged CallInt, so
			// the argument arrays of these two getComplex overloads differ by tag even though they
			// have the same length.
			return (double[][][])APIEngine.RunMethod(this, "getComplex", new object[] {(int)APIRunMethodAssist.MethodCaller.CallBool, columnwise});
		}

		public double[][][] getComplex(int outersolnum)
		{
			return (double[][][])APIEngine.RunMethod(this, "getComplex", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, outersolnum});
		}

		public double[][][] getComplex(bool columnwise, int outersolnum)
		{
			// The order is fixed as columnwise then outersolnum, giving a four-element array:
			// {CallBool, columnwise, CallInt, outersolnum}.
			return (double[][][])APIEngine.RunMethod(this, "getComplex", new object[] {(int)APIRunMethodAssist.MethodCaller.CallBool, columnwise, (int)APIRunMethodAssist.MethodCaller.CallInt, outersolnum});
		}

		public double[][] getCoordinates()
		{
			return (double[][])APIEngine.RunMethod(this, "getCoordinates");
		}

		public double[][][] getData()
		{
			return (double[][][])APIEngine.RunMethod(this, "getData");
		}

		public double[][] getData(int expressionIndex)
		{
			// Unlike the no-argument getData, which returns double[][][], this overload returns
			// one level less, double[][], for the given expression index.
			return (double[][])APIEngine.RunMethod(this, "getData", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, expressionIndex});
		}

		public int[][] getElements()
		{
			return (int[][])APIEngine.RunMethod(this, "getElements");
		}

		public double[][] getImag()
		{
			return (double[][])APIEngine.RunMethod(this, "getImag");
		}

		public double[][] getImag(int outersolnum)
		{
			return (double[][])APIEngine.RunMethod(this, "getImag", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, outersolnum});
		}

		public double[][] getImag(bool allocate, bool columnwise)
		{
			return (double[][])APIEngine.RunMethod(this, "getImag", new object[] {(int)APIRunMethodAssist.MethodCaller.CallBool, allocate, (int)APIRunMethodAssist.MethodCaller.CallBool, columnwise});
		}

		public double[][] getImag(bool allocate, bool columnwise, int outersolnum)
		{
			// Three pairs make a six-element array, in the order allocate, columnwise,
			// outersolnum.
			return (double[][])APIEngine.RunMethod(this, "getImag", new object[] {(int)APIRunMethodAssist.MethodCaller.CallBool, allocate, (int)APIRunMethodAssist.MethodCaller.CallBool, columnwise, (int)APIRunMethodAssist.MethodCaller.CallInt, outersolnum});
		}

		public double[][][] getImagData()
		{
			return (double[][][])APIEngine.RunMethod(this, "getImagData");
		}

		public double[][] getImagData(int expressionIndex)
		{
			return (double[][])APIEngine.RunMethod(this, "getImagData", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, expressionIndex});
		}

		public int getNData()
		{
			// The returned object is unboxed straight to int, so it must be a boxed int; a boxed
			// long or any other numeric type would throw InvalidCastException.
			return (int)APIEngine.RunMethod(this, "getNData");
		}

		public int getNData(int outersolnum)
		{
			return (int)APIEngine.RunMethod(this, "getNData", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, outersolnum});
		}

		public double[][] getReal()
		{
			return (double[][])APIEngine.RunMethod(this, "getReal");
		}

		public double[][] getReal(bool columnwise)
		{
			return (double[][])APIEngine.RunMethod(this, "getReal", new object[] {(int)APIRunMethodAssist.MethodCaller.CallBool, columnwise});
		}

		public double[][] getReal(int outersolnum)
		{
			return (double[][])APIEngine.RunMethod(this, "getReal", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, outersolnum});
		}

		public double[][] getReal(bool columnwise, int outersolnum)
		{
			return (double[][])APIEngine.RunMethod(this, "getReal", new object[] {(int)APIRunMethodAssist.MethodCaller.CallBool, columnwise, (int)APIRunMethodAssist.MethodCaller.CallInt, outersolnum});
		}

		public int[] getVertexElements()
		{
			return (int[])APIEngine.RunMethod(this, "getVertexElements");
		}

		public bool isComplex()
		{
			return (bool)APIEngine.RunMethod(this, "isComplex");
		}

		public bool isComplex(int outersolnum)
		{
			return (bool)APIEngine.RunMethod(this, "isComplex", new object[] {(int)APIRunMethodAssist.MethodCaller.CallInt, outersolnum});
		}

		public void run()
		{
			APIEngine.RunMethod(this, "run");
		}

		public void setInterpolationCoordinates(double[][] value)
		{
			// The jagged coordinate array is passed as a single value tagged Call2DDouble.
			APIEngine.RunMethod(this, "setInterpolationCoordinates", new object[] {(int)APIRunMethodAssist.MethodCaller.Call2DDouble, value});
		}

		public void setResult()
		{
			APIEngine.RunMethod(this, "setResult");
		}
	}
}
