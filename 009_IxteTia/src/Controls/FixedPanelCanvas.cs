/*
 * A Canvas that asks for enough room to show every child at its Canvas.Left/Top position plus four
 * margins. It places children shifted by the left and top margins and clipped to the final size.
 * Canvas.Right and Canvas.Bottom are not read.
 */
using System;

namespace IxteTia.Controls
{
    internal class FixedPanelCanvas : System.Windows.Controls.Canvas
    {
        public int MarginLeft { get; set; }

        public int MarginTop { get; set; }

        public int MarginRight { get; set; }

        public int MarginBottom { get; set; }

        private System.Windows.Point GetSafePos(System.Windows.UIElement child)
        {
            // An unset Canvas.Left or Canvas.Top is NaN and counts as 0.
            double left = Double.IsNaN(System.Windows.Controls.Canvas.GetLeft(child)) ? 0 : System.Windows.Controls.Canvas.GetLeft(child);
            double top = Double.IsNaN(System.Windows.Controls.Canvas.GetTop(child)) ? 0 : System.Windows.Controls.Canvas.GetTop(child);
            return new System.Windows.Point(left, top);
        }

        protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
        {
            System.Windows.Size panelDesiredSize = new System.Windows.Size();
            double w = 0;
            double h = 0;
            foreach (System.Windows.UIElement child in this.InternalChildren)
            {
                child.Measure(availableSize);

                System.Windows.Point pos = GetSafePos(child);
                // Example: a child at (10, 5) wanting 50x20 reaches 60 by 25. With every margin at
                // 4, the panel asks for 68x33.
                w = Math.Max(w, child.DesiredSize.Width + pos.X);
                h = Math.Max(h, child.DesiredSize.Height + pos.Y);
            }

            panelDesiredSize.Width = w + MarginLeft + MarginRight;
            panelDesiredSize.Height = h + MarginTop + MarginBottom;
            return panelDesiredSize;
        }

        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            foreach (System.Windows.UIElement child in this.InternalChildren)
            {
                System.Windows.Point pos = GetSafePos(child);

                System.Windows.Rect finalRect = new System.Windows.Rect();
                // Clamping X to the width keeps the remaining width non-negative. Example: with
                // width 100, Left 80 and MarginLeft 4, the child is placed at 84 and gets the
                // smaller of its desired width and 16.
                finalRect.X = Math.Min(finalSize.Width, pos.X + MarginLeft);
                finalRect.Y = Math.Min(finalSize.Height, pos.Y + MarginTop);
                finalRect.Width = Math.Min(child.DesiredSize.Width, finalSize.Width - finalRect.X);
                finalRect.Height = Math.Min(child.DesiredSize.Height, finalSize.Height - finalRect.Y);

                child.Arrange(finalRect);
            }

            return finalSize;
        }
    }
}
