using System.Globalization;

namespace IxteTia.Controls
{
    /// <summary>
    /// The precision format of a number field: how many significant digits its short text shows.
    /// </summary>
    public static class ParseUtil
    {
        /// <summary>
        /// The number of digits, or -1 when the field shows its text unformatted.
        /// </summary>
        public static int parsePrecisionFormat(int precisionFormat)
        {
            return precisionFormat > 0 ? precisionFormat : -1;
        }

        /// <summary>
        /// The value with the number of significant digits; the input is kept when it is no longer
        /// than that.
        /// </summary>
        public static string formatInputString(string input, double value, int precision)
        {
            if (precision < 0)
            {
                return input;
            }
            string formatted = value.ToString("G" + System.Math.Max(precision, 1), CultureInfo.InvariantCulture);
            return formatted.Length < input.Length ? formatted : input;
        }
    }
}
