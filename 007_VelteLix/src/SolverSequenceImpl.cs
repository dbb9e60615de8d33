/*
 * Turns every member of the SolverSequence interface into one call of APIEngine.RunMethod. Each
 * call passes this object and the member name as a literal string, then for each argument a type
 * tag from APIConstants followed by the value, in the order the parameters are declared. Apart
 * from the model id, object id and location handed to the base class, the object holds no state,
 * so every read goes back through the engine and nothing is cached. The reply comes back as object
 * and is cast here: a reply of another type throws InvalidCastException, and a null reply for an
 * int or bool member throws NullReferenceException on unboxing. The name string, not the C# method
 * name, is what is sent.
 */
using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Proxy for a solver sequence; every call is forwarded by name to the server.
	/// </summary>
	public class SolverSequenceImpl : ModelEntityImpl, SolverSequence
	{
		/// <summary>
		/// Internal, so instances are made only inside this assembly; the three ids go to the base
		/// class unchanged and this class reads none of them itself.
		/// </summary>
		internal SolverSequenceImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }

		/// <summary>
		/// The study string is sent as a single PLString argument with no null or empty check, so
		/// whatever the caller passes reaches the engine as is.
		/// </summary>
		public void attach(string study)
		{
			APIEngine.RunMethod(this, "attach", (int)APIConstants.PLString, study);
		}
		public void clearSolution()
		{
			APIEngine.RunMethod(this, "clearSolution");
		}
		public void clearSolutionData()
		{
			APIEngine.RunMethod(this, "clearSolutionData");
		}
		public void continueRun()
		{
			APIEngine.RunMethod(this, "continueRun");
		}
		public void copySolution(string fname)
		{
			APIEngine.RunMethod(this, "copySolution", (int)APIConstants.PLString, fname);
		}
		/// <summary>
		/// Sends tag first and oper second, both tagged PLString, so swapping the arguments swaps
		/// them in the call; the reply is cast to SolverFeature, and a null reply stays null.
		/// </summary>
		public SolverFeature create(string tag, string oper)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "create", (int)APIConstants.PLString, tag, (int)APIConstants.PLString, oper);
		}
		public void createAutoSequence(string aSequence)
		{
			APIEngine.RunMethod(this, "createAutoSequence", (int)APIConstants.PLString, aSequence);
		}
		public void createSolution()
		{
			APIEngine.RunMethod(this, "createSolution");
		}
		public void detach()
		{
			APIEngine.RunMethod(this, "detach");
		}
		/// <summary>
		/// Both overloads send the name feature; the one with no argument is cast to
		/// SolverFeatureList, the one with a tag to a single SolverFeature.
		/// </summary>
		public SolverFeatureList feature()
		{
			return (SolverFeatureList) APIEngine.RunMethod(this, "feature");
		}
		public SolverFeature feature(string tag)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "feature", (int)APIConstants.PLString, tag);
		}
		/// <summary>
		/// The reply is unboxed to int, so it must come back as a boxed int; a long or double reply
		/// throws InvalidCastException rather than being converted.
		/// </summary>
		public int getDefaultSolnum()
		{
			return (int) APIEngine.RunMethod(this, "getDefaultSolnum");
		}
		public string getErrorMessage()
		{
			return (string) APIEngine.RunMethod(this, "getErrorMessage");
		}
		public string getMesh(string geom)
		{
			return (string) APIEngine.RunMethod(this, "getMesh", (int)APIConstants.PLString, geom);
		}
		/// <summary>
		/// Mixed tags in declared order: getMesh(g, 2) sends getMesh, PLString, g, PLInt, 2, while
		/// the one-argument form stops after g.
		/// </summary>
		public string getMesh(string geom, int iMulti)
		{
			return (string) APIEngine.RunMethod(this, "getMesh", (int)APIConstants.PLString, geom, (int)APIConstants.PLInt, iMulti);
		}
		public int getNU(string uType)
		{
			return (int) APIEngine.RunMethod(this, "getNU", (int)APIConstants.PLString, uType);
		}
		/// <summary>
		/// getPNames and getParamNames send different name strings, as do getPVals and
		/// getParamVals; they are separate calls and neither is derived from the other here.
		/// </summary>
		public string[] getPNames()
		{
			return (string[]) APIEngine.RunMethod(this, "getPNames");
		}
		public double[] getPVals()
		{
			return (double[]) APIEngine.RunMethod(this, "getPVals");
		}
		/// <summary>
		/// solnum is sent as PLInt with no range check, so negative or too large values go to the
		/// engine unchanged.
		/// </summary>
		public double[] getPVals(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getPVals", (int)APIConstants.PLInt, solnum);
		}
		/// <summary>
		/// Each Imag member mirrors its real counterpart, with a different name string and the same
		/// argument layout.
		/// </summary>
		public double[] getPValsImag()
		{
			return (double[]) APIEngine.RunMethod(this, "getPValsImag");
		}
		public double[] getPValsImag(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getPValsImag", (int)APIConstants.PLInt, solnum);
		}
		public string[] getParamNames()
		{
			return (string[]) APIEngine.RunMethod(this, "getParamNames");
		}
		public double[] getParamVals()
		{
			return (double[]) APIEngine.RunMethod(this, "getParamVals");
		}
		public string getSequenceType()
		{
			return (string) APIEngine.RunMethod(this, "getSequenceType");
		}
		/// <summary>
		/// The reply must be an int array; getSize(iMulti) adds the index as one PLInt.
		/// </summary>
		public int[] getSize()
		{
			return (int[]) APIEngine.RunMethod(this, "getSize");
		}
		public int[] getSize(int iMulti)
		{
			return (int[]) APIEngine.RunMethod(this, "getSize", (int)APIConstants.PLInt, iMulti);
		}
		public int[] getSizeMulti()
		{
			return (int[]) APIEngine.RunMethod(this, "getSizeMulti");
		}
		/// <summary>
		/// The name string is spelled getSolutioninfo with a lower-case i, matching this C# name;
		/// changing only the string changes what is asked of the engine.
		/// </summary>
		public SolutionInfo getSolutioninfo()
		{
			return (SolutionInfo) APIEngine.RunMethod(this, "getSolutioninfo");
		}
		public string getType()
		{
			return (string) APIEngine.RunMethod(this, "getType");
		}
		/// <summary>
		/// The four getU overloads build the argument list by appending solnum, then uType, then
		/// uNum, each with its own tag; getU(1, a, 2) sends PLInt 1, PLString a, PLInt 2, and no
		/// overload sends uType without solnum.
		/// </summary>
		public double[] getU()
		{
			return (double[]) APIEngine.RunMethod(this, "getU");
		}
		public double[] getU(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getU", (int)APIConstants.PLInt, solnum);
		}
		public double[] getU(int solnum, string uType)
		{
			return (double[]) APIEngine.RunMethod(this, "getU", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType);
		}
		public double[] getU(int solnum, string uType, int uNum)
		{
			return (double[]) APIEngine.RunMethod(this, "getU", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType, (int)APIConstants.PLInt, uNum);
		}
		/// <summary>
		/// start and stop come last in every getUBlock overload, after the optional solnum, uType
		/// and uNum; getUBlock(0, 9) sends PLInt 0, PLInt 9, while getUBlock(1, 0, 9) puts PLInt 1
		/// first, so the two calls differ only in how many PLInt values are sent.
		/// </summary>
		public double[] getUBlock(int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUBlock", (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUBlock(int solnum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUBlock(int solnum, string uType, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUBlock(int solnum, string uType, int uNum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType, (int)APIConstants.PLInt, uNum, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		/// <summary>
		/// The UDot family offers only the solnum form, with no uType or uNum overloads.
		/// </summary>
		public double[] getUDot()
		{
			return (double[]) APIEngine.RunMethod(this, "getUDot");
		}
		public double[] getUDot(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDot", (int)APIConstants.PLInt, solnum);
		}
		public double[] getUDotBlock(int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotBlock", (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUDotBlock(int solnum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUDotImag()
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotImag");
		}
		public double[] getUDotImag(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotImag", (int)APIConstants.PLInt, solnum);
		}
		public double[] getUDotImagBlock(int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotImagBlock", (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUDotImagBlock(int solnum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotImagBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUImag()
		{
			return (double[]) APIEngine.RunMethod(this, "getUImag");
		}
		public double[] getUImag(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImag", (int)APIConstants.PLInt, solnum);
		}
		public double[] getUImag(int solnum, string uType)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImag", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType);
		}
		public double[] getUImag(int solnum, string uType, int uNum)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImag", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType, (int)APIConstants.PLInt, uNum);
		}
		public double[] getUImagBlock(int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImagBlock", (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUImagBlock(int solnum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImagBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUImagBlock(int solnum, string uType, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImagBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public double[] getUImagBlock(int solnum, string uType, int uNum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImagBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType, (int)APIConstants.PLInt, uNum, (int)APIConstants.PLInt, start, (int)APIConstants.PLInt, stop);
		}
		public string getWarningMessage()
		{
			return (string) APIEngine.RunMethod(this, "getWarningMessage");
		}
		/// <summary>
		/// Every is and has member unboxes the reply to bool, so a null or non-bool reply throws
		/// instead of reading as false.
		/// </summary>
		public bool hasProblems()
		{
			return (bool) APIEngine.RunMethod(this, "hasProblems");
		}
		public bool isAttached()
		{
			return (bool) APIEngine.RunMethod(this, "isAttached");
		}
		public bool isEmpty()
		{
			return (bool) APIEngine.RunMethod(this, "isEmpty");
		}
		public bool isInitialized()
		{
			return (bool) APIEngine.RunMethod(this, "isInitialized");
		}
		public bool isRealPVals()
		{
			return (bool) APIEngine.RunMethod(this, "isRealPVals");
		}
		public bool isRealU()
		{
			return (bool) APIEngine.RunMethod(this, "isRealU");
		}
		public bool isRealU(int solnum)
		{
			return (bool) APIEngine.RunMethod(this, "isRealU", (int)APIConstants.PLInt, solnum);
		}
		public bool isRealU(int solnum, string uType)
		{
			return (bool) APIEngine.RunMethod(this, "isRealU", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType);
		}
		public bool isRealU(int solnum, string uType, int uNum)
		{
			return (bool) APIEngine.RunMethod(this, "isRealU", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLString, uType, (int)APIConstants.PLInt, uNum);
		}
		public bool isRealUDot()
		{
			return (bool) APIEngine.RunMethod(this, "isRealUDot");
		}
		public bool isRealUDot(int solnum)
		{
			return (bool) APIEngine.RunMethod(this, "isRealUDot", (int)APIConstants.PLInt, solnum);
		}
		/// <summary>
		/// run() and run(fname) share one name string; the second adds a single PLString, and
		/// nothing else marks the difference.
		/// </summary>
		public void run()
		{
			APIEngine.RunMethod(this, "run");
		}
		public void run(string fname)
		{
			APIEngine.RunMethod(this, "run", (int)APIConstants.PLString, fname);
		}
		public void runAll()
		{
			APIEngine.RunMethod(this, "runAll");
		}
		public void runFrom(string fname)
		{
			APIEngine.RunMethod(this, "runFrom", (int)APIConstants.PLString, fname);
		}
		/// <summary>
		/// fstartname is sent before fstopname, both tagged PLString, and neither is checked here.
		/// </summary>
		public void runFromTo(string fstartname, string fstopname)
		{
			APIEngine.RunMethod(this, "runFromTo", (int)APIConstants.PLString, fstartname, (int)APIConstants.PLString, fstopname);
		}
		/// <summary>
		/// An array goes as a single tagged value, PLStringVector here and PLDoubleVector for
		/// doubles, with no length or null check on this side.
		/// </summary>
		public void setPNames(string[] names)
		{
			APIEngine.RunMethod(this, "setPNames", (int)APIConstants.PLStringVector, names);
		}
		public void setPVals(double[] val)
		{
			APIEngine.RunMethod(this, "setPVals", (int)APIConstants.PLDoubleVector, val);
		}
		/// <summary>
		/// With solnum, the PLInt index comes before the vector: setPVals(2, v) sends PLInt 2, then
		/// PLDoubleVector v.
		/// </summary>
		public void setPVals(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setPVals", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val);
		}
		public void setPValsImag(double[] val)
		{
			APIEngine.RunMethod(this, "setPValsImag", (int)APIConstants.PLDoubleVector, val);
		}
		public void setPValsImag(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setPValsImag", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val);
		}
		public void setU(double[] val)
		{
			APIEngine.RunMethod(this, "setU", (int)APIConstants.PLDoubleVector, val);
		}
		public void setU(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setU", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val);
		}
		/// <summary>
		/// The block setters send the vector before start, the reverse of the getters where the
		/// positions come last; a solnum goes ahead of both, so setUBlock(1, v, 5) sends PLInt 1,
		/// PLDoubleVector v, PLInt 5.
		/// </summary>
		public void setUBlock(double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUBlock", (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start);
		}
		public void setUBlock(int solnum, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start);
		}
		public void setUDot(double[] val)
		{
			APIEngine.RunMethod(this, "setUDot", (int)APIConstants.PLDoubleVector, val);
		}
		public void setUDot(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setUDot", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val);
		}
		public void setUDotBlock(double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUDotBlock", (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start);
		}
		public void setUDotBlock(int solnum, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUDotBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start);
		}
		public void setUDotImag(double[] val)
		{
			APIEngine.RunMethod(this, "setUDotImag", (int)APIConstants.PLDoubleVector, val);
		}
		public void setUDotImag(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setUDotImag", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val);
		}
		public void setUDotImagBlock(double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUDotImagBlock", (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start);
		}
		public void setUDotImagBlock(int solnum, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUDotImagBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start);
		}
		public void setUImag(double[] val)
		{
			APIEngine.RunMethod(this, "setUImag", (int)APIConstants.PLDoubleVector, val);
		}
		public void setUImag(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setUImag", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val);
		}
		public void setUImagBlock(double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUImagBlock", (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start);
		}
		public void setUImagBlock(int solnum, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUImagBlock", (int)APIConstants.PLInt, solnum, (int)APIConstants.PLDoubleVector, val, (int)APIConstants.PLInt, start);
		}
		/// <summary>
		/// study() and study(tag) send the same name; the form without an argument casts the reply
		/// to string, the form with a tag discards any reply.
		/// </summary>
		public string study()
		{
			return (string) APIEngine.RunMethod(this, "study");
		}
		public void study(string tag)
		{
			APIEngine.RunMethod(this, "study", (int)APIConstants.PLString, tag);
		}
		public void updateSolution()
		{
			APIEngine.RunMethod(this, "updateSolution");
		}
		/// <summary>
		/// The three xmeshInfo overloads send the same name with nothing, a PLString or a PLInt, so
		/// xmeshInfo("2") and xmeshInfo(2) are different calls.
		/// </summary>
		public XmeshInfo xmeshInfo()
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo");
		}
		public XmeshInfo xmeshInfo(string meshCase)
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo", (int)APIConstants.PLString, meshCase);
		}
		public XmeshInfo xmeshInfo(int iMulti)
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo", (int)APIConstants.PLInt, iMulti);
		}
	}
}
