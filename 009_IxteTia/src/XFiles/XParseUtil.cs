using System;
using System.Globalization;
using Rennetor.ResultData;

namespace IxteTia.XFiles
{
    /// <summary>
    /// Turns the display strings of a result table into numbers. The table shows numbers in the
    /// invariant format ("1.5", "-2E-3"); complex values as "a+bi", "a-bi", "bi" or "a".
    /// </summary>
    public static class XParseUtil
    {
        /// <summary>
        /// The cells as numbers; the table's tag names it in the message of a cell that is no
        /// number.
        /// </summary>
        public static double[][] evalMatrix(X x, string[][] data, string tag)
        {
            double[][] result = new double[data.Length][];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = new double[data[i].Length];
                for (int j = 0; j < data[i].Length; j++)
                {
                    double value;
                    if (!Double.TryParse(data[i][j], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        throw new FormatException("Table '" + tag + "': cell (" + i + ", " + j + ") is not a number: '" + data[i][j] + "'.");
                    }
                    result[i][j] = value;
                }
            }
            return result;
        }

        public static Complex[][] evalComplexMatrix(X x, string[][] data)
        {
            Complex[][] result = new Complex[data.Length][];
            for (int i = 0; i < data.Length; i++)
            {
                result[i] = new Complex[data[i].Length];
                for (int j = 0; j < data[i].Length; j++)
                {
                    result[i][j] = ParseComplex(data[i][j]);
                }
            }
            return result;
        }

        /// <summary>
        /// "1-2i" gives (1, -2), "i" (0, 1), "-3.5" (-3.5, 0).
        /// </summary>
        internal static Complex ParseComplex(string text)
        {
            string s = text.Replace(" ", "");
            if (!s.EndsWith("i"))
            {
                return new Complex(ParseDouble(s, text), 0);
            }
            string body = s.Substring(0, s.Length - 1).TrimEnd('*');
            // The imaginary part starts at the last sign that is not an exponent's.
            int split = -1;
            for (int k = body.Length - 1; k > 0; k--)
            {
                if ((body[k] == '+' || body[k] == '-') && body[k - 1] != 'e' && body[k - 1] != 'E')
                {
                    split = k;
                    break;
                }
            }
            double re = split > 0 ? ParseDouble(body.Substring(0, split), text) : 0;
            string im = split > 0 ? body.Substring(split) : body;
            return new Complex(re, im == "" || im == "+" ? 1 : im == "-" ? -1 : ParseDouble(im, text));
        }

        private static double ParseDouble(string s, string text)
        {
            double value;
            if (!Double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException("Not a complex number: '" + text + "'.");
            }
            return value;
        }
    }
}
