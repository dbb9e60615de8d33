using VelteLix.Engine;

namespace VelteLix
{
	/// <summary>
	/// Proxy for a solver sequence; every call is forwarded by name to the server.
	/// </summary>
	public class SolverSequenceImpl : ModelEntityImpl, SolverSequence
	{
		internal SolverSequenceImpl(int ModelID, int ObjectID, int[] ObjectLocation) : base(ModelID, ObjectID, ObjectLocation) { }

		public void attach(string study)
		{
			APIEngine.RunMethod(this, "attach", 0, study);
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
			APIEngine.RunMethod(this, "copySolution", 0, fname);
		}
		public SolverFeature create(string tag, string oper)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "create", 0, tag, 0, oper);
		}
		public void createAutoSequence(string aSequence)
		{
			APIEngine.RunMethod(this, "createAutoSequence", 0, aSequence);
		}
		public void createSolution()
		{
			APIEngine.RunMethod(this, "createSolution");
		}
		public void detach()
		{
			APIEngine.RunMethod(this, "detach");
		}
		public SolverFeatureList feature()
		{
			return (SolverFeatureList) APIEngine.RunMethod(this, "feature");
		}
		public SolverFeature feature(string tag)
		{
			return (SolverFeature) APIEngine.RunMethod(this, "feature", 0, tag);
		}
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
			return (string) APIEngine.RunMethod(this, "getMesh", 0, geom);
		}
		public string getMesh(string geom, int iMulti)
		{
			return (string) APIEngine.RunMethod(this, "getMesh", 0, geom, 5, iMulti);
		}
		public int getNU(string uType)
		{
			return (int) APIEngine.RunMethod(this, "getNU", 0, uType);
		}
		public string[] getPNames()
		{
			return (string[]) APIEngine.RunMethod(this, "getPNames");
		}
		public double[] getPVals()
		{
			return (double[]) APIEngine.RunMethod(this, "getPVals");
		}
		public double[] getPVals(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getPVals", 5, solnum);
		}
		public double[] getPValsImag()
		{
			return (double[]) APIEngine.RunMethod(this, "getPValsImag");
		}
		public double[] getPValsImag(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getPValsImag", 5, solnum);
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
		public int[] getSize()
		{
			return (int[]) APIEngine.RunMethod(this, "getSize");
		}
		public int[] getSize(int iMulti)
		{
			return (int[]) APIEngine.RunMethod(this, "getSize", 5, iMulti);
		}
		public int[] getSizeMulti()
		{
			return (int[]) APIEngine.RunMethod(this, "getSizeMulti");
		}
		public SolutionInfo getSolutioninfo()
		{
			return (SolutionInfo) APIEngine.RunMethod(this, "getSolutioninfo");
		}
		public string getType()
		{
			return (string) APIEngine.RunMethod(this, "getType");
		}
		public double[] getU()
		{
			return (double[]) APIEngine.RunMethod(this, "getU");
		}
		public double[] getU(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getU", 5, solnum);
		}
		public double[] getU(int solnum, string uType)
		{
			return (double[]) APIEngine.RunMethod(this, "getU", 5, solnum, 0, uType);
		}
		public double[] getU(int solnum, string uType, int uNum)
		{
			return (double[]) APIEngine.RunMethod(this, "getU", 5, solnum, 0, uType, 5, uNum);
		}
		public double[] getUBlock(int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUBlock", 5, start, 5, stop);
		}
		public double[] getUBlock(int solnum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUBlock", 5, solnum, 5, start, 5, stop);
		}
		public double[] getUBlock(int solnum, string uType, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUBlock", 5, solnum, 0, uType, 5, start, 5, stop);
		}
		public double[] getUBlock(int solnum, string uType, int uNum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUBlock", 5, solnum, 0, uType, 5, uNum, 5, start, 5, stop);
		}
		public double[] getUDot()
		{
			return (double[]) APIEngine.RunMethod(this, "getUDot");
		}
		public double[] getUDot(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDot", 5, solnum);
		}
		public double[] getUDotBlock(int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotBlock", 5, start, 5, stop);
		}
		public double[] getUDotBlock(int solnum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotBlock", 5, solnum, 5, start, 5, stop);
		}
		public double[] getUDotImag()
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotImag");
		}
		public double[] getUDotImag(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotImag", 5, solnum);
		}
		public double[] getUDotImagBlock(int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotImagBlock", 5, start, 5, stop);
		}
		public double[] getUDotImagBlock(int solnum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUDotImagBlock", 5, solnum, 5, start, 5, stop);
		}
		public double[] getUImag()
		{
			return (double[]) APIEngine.RunMethod(this, "getUImag");
		}
		public double[] getUImag(int solnum)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImag", 5, solnum);
		}
		public double[] getUImag(int solnum, string uType)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImag", 5, solnum, 0, uType);
		}
		public double[] getUImag(int solnum, string uType, int uNum)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImag", 5, solnum, 0, uType, 5, uNum);
		}
		public double[] getUImagBlock(int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImagBlock", 5, start, 5, stop);
		}
		public double[] getUImagBlock(int solnum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImagBlock", 5, solnum, 5, start, 5, stop);
		}
		public double[] getUImagBlock(int solnum, string uType, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImagBlock", 5, solnum, 0, uType, 5, start, 5, stop);
		}
		public double[] getUImagBlock(int solnum, string uType, int uNum, int start, int stop)
		{
			return (double[]) APIEngine.RunMethod(this, "getUImagBlock", 5, solnum, 0, uType, 5, uNum, 5, start, 5, stop);
		}
		public string getWarningMessage()
		{
			return (string) APIEngine.RunMethod(this, "getWarningMessage");
		}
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
			return (bool) APIEngine.RunMethod(this, "isRealU", 5, solnum);
		}
		public bool isRealU(int solnum, string uType)
		{
			return (bool) APIEngine.RunMethod(this, "isRealU", 5, solnum, 0, uType);
		}
		public bool isRealU(int solnum, string uType, int uNum)
		{
			return (bool) APIEngine.RunMethod(this, "isRealU", 5, solnum, 0, uType, 5, uNum);
		}
		public bool isRealUDot()
		{
			return (bool) APIEngine.RunMethod(this, "isRealUDot");
		}
		public bool isRealUDot(int solnum)
		{
			return (bool) APIEngine.RunMethod(this, "isRealUDot", 5, solnum);
		}
		public void run()
		{
			APIEngine.RunMethod(this, "run");
		}
		public void run(string fname)
		{
			APIEngine.RunMethod(this, "run", 0, fname);
		}
		public void runAll()
		{
			APIEngine.RunMethod(this, "runAll");
		}
		public void runFrom(string fname)
		{
			APIEngine.RunMethod(this, "runFrom", 0, fname);
		}
		public void runFromTo(string fstartname, string fstopname)
		{
			APIEngine.RunMethod(this, "runFromTo", 0, fstartname, 0, fstopname);
		}
		public void setPNames(string[] names)
		{
			APIEngine.RunMethod(this, "setPNames", 1, names);
		}
		public void setPVals(double[] val)
		{
			APIEngine.RunMethod(this, "setPVals", 13, val);
		}
		public void setPVals(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setPVals", 5, solnum, 13, val);
		}
		public void setPValsImag(double[] val)
		{
			APIEngine.RunMethod(this, "setPValsImag", 13, val);
		}
		public void setPValsImag(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setPValsImag", 5, solnum, 13, val);
		}
		public void setU(double[] val)
		{
			APIEngine.RunMethod(this, "setU", 13, val);
		}
		public void setU(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setU", 5, solnum, 13, val);
		}
		public void setUBlock(double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUBlock", 13, val, 5, start);
		}
		public void setUBlock(int solnum, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUBlock", 5, solnum, 13, val, 5, start);
		}
		public void setUDot(double[] val)
		{
			APIEngine.RunMethod(this, "setUDot", 13, val);
		}
		public void setUDot(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setUDot", 5, solnum, 13, val);
		}
		public void setUDotBlock(double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUDotBlock", 13, val, 5, start);
		}
		public void setUDotBlock(int solnum, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUDotBlock", 5, solnum, 13, val, 5, start);
		}
		public void setUDotImag(double[] val)
		{
			APIEngine.RunMethod(this, "setUDotImag", 13, val);
		}
		public void setUDotImag(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setUDotImag", 5, solnum, 13, val);
		}
		public void setUDotImagBlock(double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUDotImagBlock", 13, val, 5, start);
		}
		public void setUDotImagBlock(int solnum, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUDotImagBlock", 5, solnum, 13, val, 5, start);
		}
		public void setUImag(double[] val)
		{
			APIEngine.RunMethod(this, "setUImag", 13, val);
		}
		public void setUImag(int solnum, double[] val)
		{
			APIEngine.RunMethod(this, "setUImag", 5, solnum, 13, val);
		}
		public void setUImagBlock(double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUImagBlock", 13, val, 5, start);
		}
		public void setUImagBlock(int solnum, double[] val, int start)
		{
			APIEngine.RunMethod(this, "setUImagBlock", 5, solnum, 13, val, 5, start);
		}
		public string study()
		{
			return (string) APIEngine.RunMethod(this, "study");
		}
		public void study(string tag)
		{
			APIEngine.RunMethod(this, "study", 0, tag);
		}
		public void updateSolution()
		{
			APIEngine.RunMethod(this, "updateSolution");
		}
		public XmeshInfo xmeshInfo()
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo");
		}
		public XmeshInfo xmeshInfo(string meshCase)
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo", 0, meshCase);
		}
		public XmeshInfo xmeshInfo(int iMulti)
		{
			return (XmeshInfo) APIEngine.RunMethod(this, "xmeshInfo", 5, iMulti);
		}
	}
}
