using System.Windows;
using System.Windows.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// A text field that keeps the width it was laid out with: typing does not widen it (the
    /// outer control takes the size and the Tag, the inner TextField the text).
    /// </summary>
    public class NonGrowingTextBox : ContentControl
    {
        private readonly Border border = new Border();

        public NonGrowingTextBox()
        {
            TextField = new TextBox();
            border.Child = TextField;
            Content = border;
            Focusable = false;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            // The inner box is as wide as the space given, never as its text.
            TextField.HorizontalAlignment = HorizontalAlignment.Stretch;
            SizeChanged += (s, e) =>
            {
                TextField.Width = System.Math.Max(0, e.NewSize.Width - Padding.Left - Padding.Right);
            };
        }

        public TextBox TextField { get; private set; }

        protected override Size MeasureOverride(Size constraint)
        {
            Size size = base.MeasureOverride(constraint);
            // The text's width is not asked for: the box takes the width it is given.
            return new Size(double.IsNaN(Width) ? MinWidth : Width, size.Height);
        }
    }
}
