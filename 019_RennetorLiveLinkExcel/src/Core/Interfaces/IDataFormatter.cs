/*
 * Declares conversions between rectangular and jagged arrays of doubles, ints and strings, and
 * transposes for both array shapes. It also declares string helpers, including GetValueAndUnit,
 * which returns a string array.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    internal interface IDataFormatter {
        double[][] a2ja(double[,] val);
        double[,] ja2a(double[][] val);
        double[,,] ja2a(double[][][] val);
        int[,] ja2a(int[][] val);
        string[,] ja2a(string[][] val);
        string ObjectToString(object o);
        string StringNull(string str);
        double[,] transpose(double[,] array);
        double[][] transpose(double[][] array);
        string[] GetValueAndUnit(string expr);
    }
}
