using System.Windows;

namespace IxteTia.Controls
{
    /// <summary>
    /// The text alignment of the server's code (Swing's constants): 0 centre, 2 left, 4 right,
    /// 10 leading (left), 11 trailing (right); any other code aligns left.
    /// </summary>
    public static class TextAlignmentHelper
    {
        public static TextAlignment getAlignment(int alignment)
        {
            switch (alignment)
            {
                case 0:
                    return TextAlignment.Center;
                case 4:
                case 11:
                    return TextAlignment.Right;
                default:
                    return TextAlignment.Left;
            }
        }
    }
}
