/*
 * Declares queries over the levels of a solution: names, units, descriptions and real or imaginary
 * values per level. It also maps between outer and inner solution numbers and level settings, and
 * checks whether the information is valid or structured.
 */
using System;

namespace VelteLix
{
	public interface SolutionInfo: ModelEntity
	{
		int getISol(int outersolnum, double t);
		int[] getISol(int outersolnum, int innersolnum);
		int[] getIndices(int level, int[] levels);
		int[] getIndicies(int level, int[] levels);
		String getLevelDescription(int level);
		String[] getLevelNames();
		int getLevels();
		int getMaxInner(int[] outersolnum);
		int getMaxLevels();
		String getName(int level);
		int[] getOuterSolnum();
		String[] getPNamesOuter();
		String[] getPUnitsOuter();
		String getSol(int outersolnum);
		String[] getSolDescriptions(int level, int[] levels, Boolean paramInclusion, Boolean indexInclusion);
		int[] getSolnum(int outersolnum, Boolean strict);
		String[] getSplitLevelDescriptions();
		String[] getSplitLevelNames();
		String[] getSplitLevelUnits();
		String[] getSplitName(int level);
		String[] getSplitUnit(int level);
		String getUnit(String name);
		double[][] getVals(int level, int[] levels);
		double[][] getValsImag(int level, int[] levels);
		Boolean isStructured();
		Boolean isValid();
		Boolean isValid(Boolean checkNative);
		/// <summary>
		/// mapToLevel and mapToSolnum convert between solution-number arrays and level-setting
		/// matrices. The extra flags ask for compressed output, native checking or input expansion.
		/// </summary>
		int[][] mapToLevel(int[] outersolnum, int[] innersolnum, Boolean compressedOutput);
		int[][] mapToLevel(int[] outersolnum, int[] innersolnum, Boolean compressedOutput, Boolean checkNative);
		int[][] mapToSolnum(int[][] levelSetting, Boolean expandInput);
	}
}
