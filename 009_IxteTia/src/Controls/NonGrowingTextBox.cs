using System.Windows;
using System.Windows.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// A text field that keeps the width it was first laid out with: typing does not widen it
    /// (the outer control takes the size and the Tag, the inner TextField the text).
    /// </summary>
    public class NonGrowingTextBox : ContentControl
    {
        private double firstWidth = double.NaN;

        public NonGrowingTextBox()
        {
            TextField = new TextBox();
            TextField.HorizontalAlignment = HorizontalAlignment.Stretch;
            Content = TextField;
            Focusable = false;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
        }

        public TextBox TextField { get; private set; }

        protected override Size MeasureOverride(Size constraint)
        {
            Size size = base.MeasureOverride(constraint);
            // The width the first text needed is kept; longer text scrolls inside it.
            if (double.IsNaN(firstWidth))
            {
                firstWidth = size.Width;
            }
            return new Size(System.Math.Min(firstWidth, constraint.Width), size.Height);
        }
    }
}
