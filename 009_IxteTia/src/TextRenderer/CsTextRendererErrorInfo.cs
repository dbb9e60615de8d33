namespace IxteTia.TextRenderer
{
    using System.Text;

    using RallaVik;

    using cstextrenderer;

    /// <summary>
    /// The text renderer error info.
    /// </summary>
    public class CsTextRendererErrorInfo
    {
        /// <summary>
        /// The row number.
        /// </summary>
        private int rowNumber;

        /// <summary>
        /// The col number.
        /// </summary>
        private int colNumber;

        /// <summary>
        /// Gets the parse error.
        /// </summary>
        public string ParseError { get; internal set; }

        /// <summary>
        /// Gets the parse error info.
        /// </summary>
        public string ParseErrorMessage { get; internal set; }

        /// <summary>
        /// Gets the parse string
        /// </summary>
        public string ParseString { get; internal set; }

        /// <summary>
        /// Gets the parse error position
        /// </summary>
        public int ParseErrorPosition { get; internal set; }

        /// <summary>
        /// Gets the error type.
        /// </summary>
        public MTR_ErrorType ErrorType { get; internal set; }

        /// <summary>
        /// The ToString method.
        /// </summary>
        /// <returns>
        /// A string version of this object.
        /// </returns>
        public override string ToString()
        {
            string type = this.ErrorType == MTR_ErrorType.Parse_warning ? "Parse_warning" : "Parse_error";
            // calcCharPos gives a 0-based row; it is made 1-based here. Each call resets the row
            // first, so repeated ToString calls give the same result.
            this.calcCharPos();

            // seek from 1
            this.rowNumber++;

            string content = this.addRowNumber(this.ParseString);

            // The message is read without a null check, so a null ParseErrorMessage throws here.
            if (this.ParseErrorMessage.Length != 0)
            {
                return string.Format(
                    "{0} : {1}   ---  {2}  ---    {3} {4}:\n-----------------------------------------------\n{5}\n-----------------------------------------------\n",
                    FlLocale.getString(type),
                    FlLocale.getString(this.ParseError),
                    this.ParseErrorMessage,
                    FlLocale.getString(string.Concat("around_line_X_column_Y#", this.rowNumber, "#", this.colNumber)),
                    FlLocale.getString("from"),
                    content);
            }

            return string.Format(
                "{0} : {1} {2} {3}:\n-----------------------------------------------\n{4}\n-----------------------------------------------\n",
                FlLocale.getString(type),
                FlLocale.getString(this.ParseError),
                FlLocale.getString(string.Concat("around_line_X_column_Y#", this.rowNumber, "#", this.colNumber)),
                FlLocale.getString("from"),
                content);
        }

        /// <summary>
        /// Adds the row number to the content.
        /// </summary>
        /// <param name="content">
        /// The content.
        /// </param>
        /// <returns>
        /// Returns the content with the row numbers added.
        /// </returns>
        private string addRowNumber(string content)
        {
            int cnt = 1;

            // The first line is prefixed "1>", and cnt then holds 2 for the next line.
            var sb = new StringBuilder(cnt++ + ">" + content);

            // A newline that is the last character gets no prefix, so a trailing newline never
            // produces an empty numbered line. For "a\nb" the result is "1>a\n2>b".
            for (int index = sb.ToString().IndexOf("\n", 0); index != -1 && index < (sb.Length - 1); index = sb.ToString().IndexOf("\n", index))
            {
                index++;
                sb.Insert(index, cnt++ + ">");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Calculates the character position within the text.
        /// </summary>
        private void calcCharPos()
        {
            string stringToParse = this.ParseString;
            int errorIndex = this.ParseErrorPosition;
            this.rowNumber = 0;
            this.colNumber = 0;

            // find the line and row number of errorIndex
            int cr = stringToParse.IndexOf('\n', 0);
            int lastCr = 0;
            // Counts the newlines before errorIndex to get a 0-based row. lastCr holds the last
            // such newline.
            while (cr != -1 && cr < errorIndex)
            {
                this.rowNumber++;
                lastCr = cr;
                cr = stringToParse.IndexOf('\n', cr + 1);
            }

            // The column is 0-based from the previous newline. When there is no newline before the
            // error, lastCr is 0, so the result is errorIndex - 1. With "ab\ncd" and index 4, the
            // row is 1 and the column is 0.
            this.colNumber = errorIndex - lastCr - 1;
        }
    }
}
