/*
 * Wraps one identified object whose source and destination selections, frames, search settings and
 * derived names are all read through APIEngine.RunMethod. Settable values come in pairs: the form
 * without an argument returns the current value, and the form with one sends it and returns the
 * Pair, so that settings can be chained. Several name queries take a bool src2dst flag, sent as a
 * CallBool pair.
 */
using com.rennetor.api;
using VelteLix.Engine;
using VelteLix.GenericServer;
using VelteLix.PropertyPkg;
using VelteLix.SelectionPkg;

namespace VelteLix
{
	/// <summary>
	/// The client-side implementation of the Pair interface.
	/// </summary>
	public class PairImpl : ModelEntityImpl, Pair
	{

		internal PairImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation)
		{
		}

		public LocalSelection destination()
		{
			// destination and source have only getters here, and their results are cast to
			// LocalSelection.
			return (LocalSelection)APIEngine.RunMethod(this, "destination");
		}

		public string dstFrame()
		{
			return (string)APIEngine.RunMethod(this, "dstFrame");
		}

		public Pair dstFrame(string frame)
		{
			return (Pair)APIEngine.RunMethod(this, "dstFrame", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, frame});
		}

		public string gapName(bool src2dst)
		{
			// The flag is passed as {CallBool, src2dst}; gapName, initGapName, mphOpName and
			// opName all use this same one-pair form and return a string.
			return (string)APIEngine.RunMethod(this, "gapName", new object[]{(int)APIRunMethodAssist.MethodCaller.CallBool, src2dst});
		}

		public bool hasAutoSelection()
		{
			return (bool)APIEngine.RunMethod(this, "hasAutoSelection");
		}

		public string inContactName()
		{
			// inContactName and pairName return strings without taking a src2dst flag.
			return (string)APIEngine.RunMethod(this, "inContactName");
		}

		public string initGapName(bool src2dst)
		{
			return (string)APIEngine.RunMethod(this, "initGapName", new object[]{(int)APIRunMethodAssist.MethodCaller.CallBool, src2dst});
		}

		public bool manualDist()
		{
			// The getters for manualDist and manualSelection return a bool, but their setters
			// return the Pair instead.
			return (bool)APIEngine.RunMethod(this, "manualDist");
		}

		public Pair manualDist(bool manual)
		{
			return (Pair)APIEngine.RunMethod(this, "manualDist", new object[]{(int)APIRunMethodAssist.MethodCaller.CallBool, manual});
		}

		public bool manualSelection()
		{
			return (bool)APIEngine.RunMethod(this, "manualSelection");
		}

		public Pair manualSelection(bool manualSelection)
		{
			return (Pair)APIEngine.RunMethod(this, "manualSelection", new object[]{(int)APIRunMethodAssist.MethodCaller.CallBool, manualSelection});
		}

		public string mapping()
		{
			return (string)APIEngine.RunMethod(this, "mapping");
		}

		public Pair mapping(string method)
		{
			return (Pair)APIEngine.RunMethod(this, "mapping", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, method});
		}

		public string mphOpName(bool src2dst)
		{
			return (string)APIEngine.RunMethod(this, "mphOpName", new object[]{(int)APIRunMethodAssist.MethodCaller.CallBool, src2dst});
		}

		public string opName(bool src2dst)
		{
			return (string)APIEngine.RunMethod(this, "opName", new object[]{(int)APIRunMethodAssist.MethodCaller.CallBool, src2dst});
		}

		public string pairName()
		{
			return (string)APIEngine.RunMethod(this, "pairName");
		}

		public Pair pairName(string name)
		{
			return (Pair)APIEngine.RunMethod(this, "pairName", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, name});
		}

		public string searchDist()
		{
			// searchDist and searchTol are read and written as strings, not numbers, so this class
			// passes any expression text through unchanged.
			return (string)APIEngine.RunMethod(this, "searchDist");
		}

		public Pair searchDist(string dist)
		{
			return (Pair)APIEngine.RunMethod(this, "searchDist", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, dist});
		}

		public string searchMethod()
		{
			return (string)APIEngine.RunMethod(this, "searchMethod");
		}

		public Pair searchMethod(string method)
		{
			return (Pair)APIEngine.RunMethod(this, "searchMethod", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, method});
		}

		public string searchTol()
		{
			return (string)APIEngine.RunMethod(this, "searchTol");
		}

		public Pair searchTol(string tol)
		{
			return (Pair)APIEngine.RunMethod(this, "searchTol", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, tol});
		}

		public LocalSelection source()
		{
			return (LocalSelection)APIEngine.RunMethod(this, "source");
		}

		public string srcFrame()
		{
			return (string)APIEngine.RunMethod(this, "srcFrame");
		}

		public Pair srcFrame(string frame)
		{
			return (Pair)APIEngine.RunMethod(this, "srcFrame", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, frame});
		}

		public Pair swap()
		{
			// swap sends no arguments and returns whatever RunMethod gives back, cast to Pair.
			return (Pair)APIEngine.RunMethod(this, "swap");
		}

		public string type()
		{
			return (string)APIEngine.RunMethod(this, "type");
		}

		public Pair type(string type)
		{
			// A parameter named type inside a method named type compiles, because within this body
			// the parameter shadows the method name.
			return (Pair)APIEngine.RunMethod(this, "type", new object[]{(int)APIRunMethodAssist.MethodCaller.CallString, type});
		}
	}
}
