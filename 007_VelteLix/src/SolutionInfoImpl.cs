/*
 * Exposes solution-information queries on a model entity. Every method passes this object, its own
 * name as a string, and each argument preceded by its APIConstants type code cast to int, to
 * APIEngine.RunMethod. It then casts the returned object to the declared result type. No state is
 * kept here beyond what the base class holds from the constructor. If the returned object does not
 * match the cast type, the cast throws. Casting a null result to int or bool throws
 * NullReferenceException.
 */
using VelteLix;
using VelteLix.ModelData;
using VelteLix.ModelData.Enums;
using VelteLix.Engine;

namespace VelteLix
{
	public class SolutionInfoImpl : ModelEntityImpl, SolutionInfo
	{
		
		/// <summary>
		/// Internal, so only code in this assembly creates instances; the model ID, object ID and
		/// location array go unchanged to ModelEntityImpl.
		/// </summary>
		internal SolutionInfoImpl (int ModelID, int ObjectID, int[] ObjectLocation) : base (ModelID, ObjectID, ObjectLocation) { }
  		
		
		/// <summary>
		/// C# overload resolution chooses between the two getISol forms at compile time. A call
		/// such as getISol(1, 0.5) reaches this one, sends a PLDouble code and returns one int. A
		/// call such as getISol(1, 2) reaches the next one, sends PLInt and returns int[].
		/// </summary>
		public int getISol(int outersolnum, double t)
		{
			return (int) APIEngine.RunMethod(this, "getISol", (int)APIConstants.PLInt, outersolnum, (int)APIConstants.PLDouble, t );
		}
		public int[] getISol(int outersolnum, int innersolnum)
		{
			return (int[]) APIEngine.RunMethod(this, "getISol", (int)APIConstants.PLInt, outersolnum, (int)APIConstants.PLInt, innersolnum );
		}
		public int[] getIndices(int level, int[] levels)
		{
			return (int[]) APIEngine.RunMethod(this, "getIndices", (int)APIConstants.PLInt, level, (int)APIConstants.PLIntVector, levels );
		}
		/// <summary>
		/// Sends the name "getIndicies" exactly as written, so it is a separate call from
		/// getIndices above even though the argument codes are the same.
		/// </summary>
		public int[] getIndicies(int arg0, int[] arg1)
		{
			return (int[]) APIEngine.RunMethod(this, "getIndicies", (int)APIConstants.PLInt, arg0, (int)APIConstants.PLIntVector, arg1 );
		}
		public string getLevelDescription(int level)
		{
			return (string) APIEngine.RunMethod(this, "getLevelDescription", (int)APIConstants.PLInt, level );
		}
		public string[] getLevelNames()
		{
			return (string[]) APIEngine.RunMethod(this, "getLevelNames" );
		}
		public int getLevels()
		{
			return (int) APIEngine.RunMethod(this, "getLevels" );
		}
		public int getMaxInner(int[] outersolnum)
		{
			return (int) APIEngine.RunMethod(this, "getMaxInner", (int)APIConstants.PLIntVector, outersolnum );
		}
		public int getMaxLevels()
		{
			return (int) APIEngine.RunMethod(this, "getMaxLevels" );
		}
		public string getName(int level)
		{
			return (string) APIEngine.RunMethod(this, "getName", (int)APIConstants.PLInt, level );
		}
		public int[] getOuterSolnum()
		{
			return (int[]) APIEngine.RunMethod(this, "getOuterSolnum" );
		}
		public string[] getPNamesOuter()
		{
			return (string[]) APIEngine.RunMethod(this, "getPNamesOuter" );
		}
		public string[] getPUnitsOuter()
		{
			return (string[]) APIEngine.RunMethod(this, "getPUnitsOuter" );
		}
		public string getSol(int outersolnum)
		{
			return (string) APIEngine.RunMethod(this, "getSol", (int)APIConstants.PLInt, outersolnum );
		}
		public string[] getSolDescriptions(int level, int[] levels, bool paramInclusion, bool indexInclusion)
		{
			return (string[]) APIEngine.RunMethod(this, "getSolDescriptions", (int)APIConstants.PLInt, level, (int)APIConstants.PLIntVector, levels, (int)APIConstants.PLBoolean, paramInclusion, (int)APIConstants.PLBoolean, indexInclusion );
		}
		public int[] getSolnum(int outersolnum, bool strict)
		{
			return (int[]) APIEngine.RunMethod(this, "getSolnum", (int)APIConstants.PLInt, outersolnum, (int)APIConstants.PLBoolean, strict );
		}
		public string[] getSplitLevelDescriptions()
		{
			return (string[]) APIEngine.RunMethod(this, "getSplitLevelDescriptions" );
		}
		public string[] getSplitLevelNames()
		{
			return (string[]) APIEngine.RunMethod(this, "getSplitLevelNames" );
		}
		public string[] getSplitLevelUnits()
		{
			return (string[]) APIEngine.RunMethod(this, "getSplitLevelUnits" );
		}
		public string[] getSplitName(int level)
		{
			return (string[]) APIEngine.RunMethod(this, "getSplitName", (int)APIConstants.PLInt, level );
		}
		public string[] getSplitUnit(int level)
		{
			return (string[]) APIEngine.RunMethod(this, "getSplitUnit", (int)APIConstants.PLInt, level );
		}
		public string getUnit(string name)
		{
			return (string) APIEngine.RunMethod(this, "getUnit", (int)APIConstants.PLString, name );
		}
		/// <summary>
		/// getVals and getValsImag take the same level and levels arguments and differ only in the
		/// method name they send; each result is cast to a jagged double array.
		/// </summary>
		public double[][] getVals(int level, int[] levels)
		{
			return (double[][]) APIEngine.RunMethod(this, "getVals", (int)APIConstants.PLInt, level, (int)APIConstants.PLIntVector, levels );
		}
		public double[][] getValsImag(int level, int[] levels)
		{
			return (double[][]) APIEngine.RunMethod(this, "getValsImag", (int)APIConstants.PLInt, level, (int)APIConstants.PLIntVector, levels );
		}
		public bool isStructured()
		{
			return (bool) APIEngine.RunMethod(this, "isStructured" );
		}
		public bool isValid()
		{
			return (bool) APIEngine.RunMethod(this, "isValid" );
		}
		/// <summary>
		/// Unlike the parameterless isValid above, this overload adds checkNative as a PLBoolean
		/// pair; both cast the result to bool.
		/// </summary>
		public bool isValid(bool checkNative)
		{
			return (bool) APIEngine.RunMethod(this, "isValid", (int)APIConstants.PLBoolean, checkNative );
		}
		public int[][] mapToLevel(int[] outersolnum, int[] innersolnum, bool compressedOutput)
		{
			return (int[][]) APIEngine.RunMethod(this, "mapToLevel", (int)APIConstants.PLIntVector, outersolnum, (int)APIConstants.PLIntVector, innersolnum, (int)APIConstants.PLBoolean, compressedOutput );
		}
		/// <summary>
		/// Matches the three-argument mapToLevel and adds checkNative as a fourth pair; the result
		/// is again cast to a jagged int array.
		/// </summary>
		public int[][] mapToLevel(int[] outersolnum, int[] innersolnum, bool compressedOutput, bool checkNative)
		{
			return (int[][]) APIEngine.RunMethod(this, "mapToLevel", (int)APIConstants.PLIntVector, outersolnum, (int)APIConstants.PLIntVector, innersolnum, (int)APIConstants.PLBoolean, compressedOutput, (int)APIConstants.PLBoolean, checkNative );
		}
		/// <summary>
		/// levelSetting is a jagged int array and travels with the PLIntMatrix code, which no other
		/// method in this class uses.
		/// </summary>
		public int[][] mapToSolnum(int[][] levelSetting, bool expandInput)
		{
			return (int[][]) APIEngine.RunMethod(this, "mapToSolnum", (int)APIConstants.PLIntMatrix, levelSetting, (int)APIConstants.PLBoolean, expandInput );
		}
	}
}
