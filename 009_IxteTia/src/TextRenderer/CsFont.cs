using System.Windows;
using System.Windows.Media;
using Rennetor.NData;

namespace IxteTia.TextRenderer
{
    /// <summary>
    /// A font as the server and the text renderer name it: family name, size in points and style
    /// bits (bold, italic, underline), with the WPF values it stands for.
    /// </summary>
    public class CsFont
    {
        public const int NORMAL = 0;
        public const int BOLD = 1;
        public const int ITALIC = 2;
        public const int UNDERLINE = 4;

        public CsFont(string name, int size, int style)
        {
            Name = name;
            Size = size;
            Style = style;
        }

        public CsFont(NFont nFont)
            : this(nFont.Name, nFont.Size, NORMAL)
        {
        }

        public string Name { get; set; }

        /// <summary>
        /// The size in points.
        /// </summary>
        public int Size { get; set; }

        public int SizePt
        {
            get { return Size; }
        }

        public int Style { get; set; }

        public bool IsBold()
        {
            return (Style & BOLD) != 0;
        }

        public bool IsItalic()
        {
            return (Style & ITALIC) != 0;
        }

        public bool IsUnderline()
        {
            return (Style & UNDERLINE) != 0;
        }

        /// <summary>
        /// The family of the name; "default" and "systemfont" stand for the system's message font.
        /// </summary>
        public FontFamily GetFontFamily()
        {
            if (Name == null || Name == "default" || Name == "systemfont")
            {
                return SystemFonts.MessageFontFamily;
            }
            return new FontFamily(Name);
        }

        public FontWeight getFontWeight()
        {
            return IsBold() ? FontWeights.Bold : FontWeights.Normal;
        }

        public FontStyle getFontStyle()
        {
            return IsItalic() ? FontStyles.Italic : FontStyles.Normal;
        }

        /// <summary>
        /// Underline for an underlined font, else null (no decorations).
        /// </summary>
        public TextDecorationCollection getTextDecorations()
        {
            return IsUnderline() ? TextDecorations.Underline : null;
        }
    }
}
