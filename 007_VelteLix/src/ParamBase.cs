/*
 * Declares parameter evaluation and file exchange. evaluate returns a real value and
 * evaluateComplex returns an array, each optionally in a named unit, while evaluateUnit returns
 * the unit string. The loadFile and saveFile overloads cover delimited files and sheet-with-range
 * forms.
 */
using System;

namespace VelteLix
{
	public interface ParamBase: ExpressionBase
	{
		double evaluate(String name);
		double evaluate(String name, String unit);
		double[] evaluateComplex(String name);
		double[] evaluateComplex(String name, String unit);
		String evaluateUnit(String name);
		void loadFile(String path);
		void loadFile(String path, char delim);
		void loadFile(String path, String sheet, String range);
		void loadFile(String path, char delim, Boolean separateUnitColumns);
		void loadFile(String path, String sheet, String range, 
					  Boolean separateUnitColumns);
		void saveFile(String path);
		void saveFile(String path, char delim);
		void saveFile(String path, char delim, 
					  Boolean separateUnitColumns);
		void saveFile(String path, String sheet, String range, 
					  Boolean includeHeaders, Boolean overwrite);
		/// <summary>
		/// The last parameter here is the C# bool keyword, while the others use Boolean; both name
		/// System.Boolean.
		/// </summary>
		void saveFile(String path, String sheet, String range, Boolean includeHeaders, 
					  Boolean overwrite, bool separateUnitColumns);
	}
}
