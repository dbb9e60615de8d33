/*
 * Declares a solver sequence that is attached to a study, holds solver features, runs all or part
 * of them and stores the solutions they produce. Solutions are picked by a solnum. U, UDot and
 * their imaginary parts each have whole-vector and block getters and setters, and isRealU and
 * isRealUDot report whether an imaginary part applies. Parameter names and values, mesh data,
 * sizes, errors and warnings can be read back.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface SolverSequence : ModelEntity, PrimitiveModelEntity
	{

		/// <summary>
		/// attach takes a study tag. detach and isAttached are its counterparts, and study() reads
		/// the tag while study(String) sets it.
		/// </summary>
		void attach(String study);

		void clearSolution();

		void clearSolutionData();

		void continueRun();

		void copySolution(String fname);

		SolverFeature create(String tag, String oper);

		void createAutoSequence(String aSequence);

		void createSolution();

		void detach();

		SolverFeatureList feature();

		SolverFeature feature(String tag);

		/// <summary>
		/// Reports a default solution number, an int of the same kind as the solnum arguments taken
		/// by the getters and setters below.
		/// </summary>
		int getDefaultSolnum();

		String getErrorMessage();

		String getMesh(String geom);

		String getMesh(String geom, int iMulti);

		/// <summary>
		/// Takes a uType string, the same kind of argument the wider getU, getUImag and isRealU
		/// overloads accept.
		/// </summary>
		int getNU(String uType);

		/// <summary>
		/// getPNames and getPVals form one pair, with per-solnum and imaginary variants and
		/// matching setters. getParamNames and getParamVals are a separate, read-only pair.
		/// </summary>
		String[] getPNames();

		double[] getPVals();

		double[] getPVals(int solnum);

		double[] getPValsImag();

		double[] getPValsImag(int solnum);

		String[] getParamNames();

		double[] getParamVals();

		String getSequenceType();

		int[] getSize();

		int[] getSize(int iMulti);

		int[] getSizeMulti();

		SolutionInfo getSolutioninfo();

		String getType();

		double[] getU();

		double[] getU(int solnum);

		double[] getU(int solnum, String uType);

		double[] getU(int solnum, String uType, int uNum);

		/// <summary>
		/// Block reads take start and stop indices, and the widest overload also takes the uType
		/// and uNum used by getU.
		/// </summary>
		double[] getUBlock(int start, int stop);

		double[] getUBlock(int solnum, int start, int stop);

		double[] getUBlock(int solnum, String uType, int start, int stop);

		double[] getUBlock(int solnum, String uType, int uNum, int start, int stop);

		double[] getUDot();

		double[] getUDot(int solnum);

		double[] getUDotBlock(int start, int stop);

		double[] getUDotBlock(int solnum, int start, int stop);

		double[] getUDotImag();

		double[] getUDotImag(int solnum);

		double[] getUDotImagBlock(int start, int stop);

		double[] getUDotImagBlock(int solnum, int start, int stop);

		double[] getUImag();

		double[] getUImag(int solnum);

		double[] getUImag(int solnum, String uType);

		double[] getUImag(int solnum, String uType, int uNum);

		double[] getUImagBlock(int start, int stop);

		double[] getUImagBlock(int solnum, int start, int stop);

		double[] getUImagBlock(int solnum, String uType, int start, int stop);

		double[] getUImagBlock(int solnum, String uType, int uNum, int start, int stop);

		String getWarningMessage();

		bool hasProblems();

		bool isAttached();

		bool isEmpty();

		bool isInitialized();

		bool isRealPVals();

		bool isRealU();

		bool isRealU(int solnum);

		bool isRealU(int solnum, String uType);

		bool isRealU(int solnum, String uType, int uNum);

		bool isRealUDot();

		bool isRealUDot(int solnum);

		/// <summary>
		/// run takes an optional feature name, runFrom takes a start name, runFromTo takes start
		/// and stop names, and runAll takes none.
		/// </summary>
		void run();

		void run(String fname);

		void runAll();

		void runFrom(String fname);

		void runFromTo(String fstartname, String fstopname);

		void setPNames(String[] names);

		void setPVals(double[] val);

		void setPVals(int solnum, double[] val);

		void setPValsImag(double[] val);

		void setPValsImag(int solnum, double[] val);

		void setU(double[] val);

		void setU(int solnum, double[] val);

		/// <summary>
		/// Block writes take the values and only a start index, unlike block reads, which take both
		/// start and stop.
		/// </summary>
		void setUBlock(double[] val, int start);

		void setUBlock(int solnum, double[] val, int start);

		void setUDot(double[] val);

		void setUDot(int solnum, double[] val);

		void setUDotBlock(double[] val, int start);

		void setUDotBlock(int solnum, double[] val, int start);

		void setUDotImag(double[] val);

		void setUDotImag(int solnum, double[] val);

		void setUDotImagBlock(double[] val, int start);

		void setUDotImagBlock(int solnum, double[] val, int start);

		void setUImag(double[] val);

		void setUImag(int solnum, double[] val);

		void setUImagBlock(double[] val, int start);

		void setUImagBlock(int solnum, double[] val, int start);

		String study();

		void study(String tag);

		void updateSolution();

		/// <summary>
		/// Mesh data is chosen by no argument, by a meshCase name, or by the iMulti index that
		/// getMesh and getSize also accept.
		/// </summary>
		XmeshInfo xmeshInfo();

		XmeshInfo xmeshInfo(String meshCase);

		XmeshInfo xmeshInfo(int iMulti);
	}
}
