using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A one-line text field: its text (formatted, and as typed), and how it takes input.
    /// </summary>
    public class NTextField : NWidget
    {
        public enum ExpressionCompletionType
        {
            None,
            Expression,
            Unit
        }

        [JsonProperty("ExpressionCompletion")]
        private ExpressionCompletionType expressionCompletion;

        public string Text { get; set; }

        public string UnformattedText { get; set; }

        public int PrecisionFormat { get; set; }

        public int TextAlignment { get; set; }

        public int Width { get; set; }

        public bool IsEditable { get; set; }

        public bool Password { get; set; }

        public bool NoGrowOnType { get; set; }

        public bool ShortcutInput { get; set; }

        /// <summary>
        /// Whether the server hears of the keys typed.
        /// </summary>
        public bool HasTriggerListener { get; set; }

        public ExpressionCompletionType GetExpressionCompletionType()
        {
            return expressionCompletion;
        }
    }
}
