using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Rennetor.NData;

namespace IxteTia.Util
{
    /// <summary>
    /// Draws a quality histogram (for instance of mesh element quality): one bar a class of the
    /// distribution, as high as its count relative to the largest, coloured from red (poor, the
    /// first class) to green (good, the last).
    /// </summary>
    public class QualityHistogramPainter : Painter
    {
        public QualityHistogramPainter(NQualityHistogramPainter painter)
        {
            IsClip = true;
        }

        /// <summary>
        /// The counts of the classes; null draws nothing.
        /// </summary>
        public int[] Distr { get; set; }

        public override void Draw(Canvas gc)
        {
            if (Distr == null || Distr.Length == 0)
            {
                return;
            }
            int max = Distr.Max();
            double barWidth = (double)Width / Distr.Length;
            for (int i = 0; i < Distr.Length; i++)
            {
                double height = max > 0 ? (double)Distr[i] / max * Height : 0;
                double t = Distr.Length > 1 ? (double)i / (Distr.Length - 1) : 1;
                Rectangle bar = new Rectangle();
                bar.Width = System.Math.Max(barWidth - 1, 1);
                bar.Height = height;
                bar.Fill = new SolidColorBrush(Color.FromRgb((byte)(255 * (1 - t)), (byte)(200 * t), 0));
                Canvas.SetLeft(bar, i * barWidth);
                Canvas.SetTop(bar, Height - height);
                gc.Children.Add(bar);
            }
        }
    }
}
