/*
 * Converts between jagged and rectangular arrays, swaps rows and columns, and normalises text
 * values. Each jagged conversion takes its width from the first row, so it needs at least one row
 * and expects every row to be as long as row 0. GetValueAndUnit splits a number followed by a
 * bracketed unit, such as "2.5[mm]", into the value and the unit text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Core {
    public class DataFormatter : IDataFormatter {

        /// <summary>
        /// The result has shape [columns, rows], so a 2x3 input gives a 3x2 output with res[j,i] =
        /// array[i,j].
        /// </summary>
        public double[,] transpose(double[,] array ) {
            double[,] res = new double[array.GetLength(1),array.GetLength(0)];

            for ( int i = 0; i < array.GetLength(0); i++ ) {
                for ( int j = 0; j < array.GetLength(1); j++ ) {
                    res[j,i] = array[i,j];
                }
            }
            return res;
        }

        /// <summary>
        /// The output has array[0].Length rows, each as long as the input has rows; a later input
        /// row shorter than row 0 throws on indexing.
        /// </summary>
        public double[][] transpose(double[][] array ) {
            double[][] res = new double[array[0].Length][];

            for ( int i = 0; i < array[0].Length; i++ ) {
                res[i] = new double[array.Length];
                for ( int j = 0; j < array.Length; j++ ) {
                    res[i][j] = array[j][i];
                }
            }
            return res;
        }

        /// <summary>
        /// Copies into [rows, width of row 0]; a row shorter than row 0 throws, and extra entries
        /// in longer rows are dropped.
        /// </summary>
        public int[,] ja2a(int[][] val)
        {
            var arow = val.Length;
            var acol = val[0].Length;
            int[,] temp = new int[arow, acol];

            for (int i = 0; i < arow; i++)
            {
                for (int j = 0; j < acol; j++)
                {
                    temp[i, j] = val[i][j];
                }
            }
            return temp;
        }

        public string[,] ja2a(string[][] val) {
            var arow = val.Length;
            var acol = val[0].Length;
            string[,] temp = new string[arow, acol];

            for ( int i = 0; i < arow; i++ ) {
                for ( int j = 0; j < acol; j++ ) {
                    temp[i, j] = val[i][j];
                }
            }
            return temp;
        }

        public double[,] ja2a(double[][] val) {
            var arow = val.Length;
            var acol = val[0].Length;
            double[,] temp = new double[arow, acol];

            for ( int i = 0; i < arow; i++ ) {
                for ( int j = 0; j < acol; j++ ) {
                    temp[i, j] = val[i][j];
                }
            }
            return temp;
        }

        public double[][] a2ja(double[,] val) {
            var arow = val.GetLength(0);
            var acol = val.GetLength(1);
            double[][] temp = new double[arow][];

            for ( int i = 0; i < arow; i++ ) {
                temp[i] = new double[acol];
                for ( int j = 0; j < acol; j++ ) {
                    temp[i][j] = val[i, j];
                }
            }
            return temp;
        }

        /// <summary>
        /// Depth and width come from val[0] and val[0][0], so every dimension must be uniform.
        /// </summary>
        public double[,,] ja2a(double[][][] val) {
            var xrow = val.Length;
            var yrow = val[0].Length;
            var zrow = val[0][0].Length;

            double[,,] temp = new double[xrow, yrow, zrow];

            for ( int x = 0; x < xrow; x++ ) {
                for ( int y = 0; y < yrow; y++ ) {
                    for ( int z = 0; z < zrow; z++ ) {
                        temp[x, y, z] = val[x][y][z];
                    }
                }
            }
            return temp;
        }

        public string StringNull(string str) {
            if ( string.IsNullOrEmpty( str ) ) {
                return "";
            } else {
                return str;
            }
        }

        /// <summary>
        /// Only a double or a string produces text; any other type, such as a boxed int or bool,
        /// gives an empty string, the same as null.
        /// </summary>
        public string ObjectToString(object o) {
            if ( o == null ) {
                return "";
            }
            if ( o is double ) {
                return o.ToString();
            }
            if ( o is string ) {
                return (string) o;
            }
            return "";
        }

        /// <summary>
        /// The input must contain exactly one '[' and one ']' before the regular expression is
        /// tried; anything else comes back whole with an empty unit.
        /// </summary>
        public string[] GetValueAndUnit(string expr) {
            //We do the splitting of value and unit here
            // It could be complicated
            if ( expr.Contains( '[' ) == false
                 || expr.Count( c => c == '[' ) != 1
                   || expr.Count( c => c == ']' ) != 1 ) {

                return new[] { expr, "" };
            }

            // Accepts an optionally signed decimal with an optional exponent, then whitespace,
            // then the bracketed unit at the end: " -1.5e3 [kg/m^3] " gives {"-1.5e3", "kg/m^3"},
            // while "x[m]" does not match and is returned unsplit.
            Regex rx = new Regex(@"^\s*([-+]?[0-9]*\.?[0-9]+(?:[eE][+-]?[0-9]+)?)\s*\[(.*?)\]\s*$");

            Match m = rx.Match(expr);
            if (m.Success)
            {
                return new[] {m.Groups[1].Value, m.Groups[2].Value};
            }
            else {

                return new[] { expr, "" };
            }
        }
    }
}
