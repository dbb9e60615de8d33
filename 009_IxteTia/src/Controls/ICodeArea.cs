namespace IxteTia.Controls
{
    /// <summary>
    /// A code editing area (the optional code editor's control): its content and error marks
    /// from the server, and what GUI tests read of it.
    /// </summary>
    public interface ICodeArea
    {
        void SetContent(string content);

        /// <summary>
        /// The error marks, one row each (line, column, length, message).
        /// </summary>
        void SetErrors(string[][] errors);

        string TestGetContent();

        /// <summary>
        /// Start and end of the selection.
        /// </summary>
        int[] TestGetSelection();

        int[] TestGetBreakpoints();

        int[][] TestGetErrors();
    }
}
