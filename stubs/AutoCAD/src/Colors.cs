// Stand-in for AutoCAD's colours (a plain replacement, not AutoCAD).
using System;

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByBlock = 192, ByLayer = 193, ByColor = 194, ByAci = 195 }

    [Serializable]
    public class Color
    {
        private Color(ColorMethod method, short index, byte red, byte green, byte blue)
        {
            ColorMethod = method; ColorIndex = index; Red = red; Green = green; Blue = blue;
        }

        public static Color FromRgb(byte red, byte green, byte blue) { return new Color(ColorMethod.ByColor, 256, red, green, blue); }
        /// <summary>
        /// Red, Green and Blue stay 0 here; AutoCAD gives the index's palette colour.
        /// </summary>
        public static Color FromColorIndex(ColorMethod method, short index) { return new Color(method, index, 0, 0, 0); }

        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public override string ToString() { return ColorIndex == 256 ? Red + "," + Green + "," + Blue : ColorIndex.ToString(); }
    }
}
