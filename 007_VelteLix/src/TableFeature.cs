/*
 * Declares a result table that holds real data and optional imaginary data, column headers, and
 * row and column edits, along with file import, load and save. Data can be read as whole arrays,
 * filled arrays or single rows by index. getTableData and getTableRow return strings at normal or
 * full precision.
 */
using RallaVik;
using System;
using VelteLix;
using VelteLix.Util;

namespace VelteLix
{
	public interface TableFeature : ResultBaseFeature, PropFeature, SelectionEntity, ModelEntity, PrimitiveModelEntity, SelectionContainer
	{

		/// <summary>
		/// The two-argument overloads take imaginary data alongside the real data, and the
		/// one-argument forms take real data only.
		/// </summary>
		void addColumns(String[] headers, double[][] realData);

		void addColumns(String[] headers, double[][] realData, double[][] imagData);

		void addRow(double[] realData);

		void addRow(double[] realData, double[] imagData);

		void clearTableData();

		TableFeatureList feature();

		 String[] getColumnHeaders();

		 double[][] getFilledImag();

		 double[][] getFilledReal();

		 double[][] getImag();

		 double[] getImagRow(int index);

		 int getNRows();

		 double[][] getReal();

		 double[] getRealRow(int index);

		 String[][] getTableData(bool fullPrecision);

		 String[] getTableRow(int index, bool fullPrecision);

		void importData(String filename);

		 bool isComplex();

		 void loadFile(String path);

		 void loadFile(String path, String sheet, String range);

		void removeColumn(int index);

		void removeRow(int index);

		void save(String filename);

		 void save(String filename, bool fullPrecision);

		 void saveFile(String path);

		 /// <summary>
		 /// This overload adds a sheet, a range, whether to write headers and whether to overwrite,
		 /// and loadFile likewise accepts a sheet and a range.
		 /// </summary>
		 void saveFile(String path, String sheet, String range, bool includeHeaders, bool overwrite);

		 void setColumnHeaders(String[] value);

		void setTableData(double[][] realData);

		void setTableData(double[][] realData, double[][] imagData);
	}
}
