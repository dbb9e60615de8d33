namespace IxteTia.Util
{
    /// <summary>
    /// Conversions of the server's value arrays.
    /// </summary>
    public static class ArrayExtensions
    {
        /// <summary>
        /// The strings as integers; a string that is no integer gives 0.
        /// </summary>
        public static int[] toInt(this string[] values)
        {
            int[] result = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                int.TryParse(values[i], out result[i]);
            }
            return result;
        }
    }
}
