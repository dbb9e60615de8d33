/*
 * Scrolls a ScrollViewer while the pointer is dragged near the edges of its visible area, with a
 * step limit that grows with elapsed time. Start runs a stopwatch, and each mouse move then calls
 * ScrollOnMouseDrag. Stop resets the stopwatch, after which moves scroll nothing. Each move may
 * scroll at most the distance allowed since the previous move. It never goes past the point where
 * the pointer sits Tolerance away from the edge.
 */
using System;

namespace IxteTia.Controls
{
    public class DragScrollSupport
    {
        private System.Windows.Controls.ScrollViewer scroller;
        private System.Diagnostics.Stopwatch dragWatch;
        private long lastScrollTime;
        private double speed;

        public double Tolerance { get; private set; }

        public DragScrollSupport(System.Windows.Controls.ScrollViewer scroller, double tolerance)
        {
            this.dragWatch = new System.Diagnostics.Stopwatch();
            this.Tolerance = tolerance;
            this.scroller = scroller;
        }

        private bool IsRunning
        {
            get
            {
                return this.dragWatch.IsRunning;
            }
        }

        private double MaxScroll
        {
            get
            {
                if (!IsRunning)
                {
                    return 0.0;
                }

                // Reading this property moves lastScrollTime to now, so each read returns only the
                // allowance since the previous read; read it once per event. Example: speed 2 and
                // 50 ms since the last read give 50 * 2 / 100 = 1.0, capped at Tolerance.
                long time = this.dragWatch.ElapsedMilliseconds;
                double maxScroll =
                    Math.Min(this.Tolerance, (time - this.lastScrollTime) * this.speed / 100.0);
                this.lastScrollTime = time;
                return maxScroll;
            }
        }

        public void Start(double speed)
        {
            this.dragWatch.Start();
            // After Stop, Reset has zeroed the elapsed time, so measuring from 0 lines up with the
            // restarted stopwatch.
            this.lastScrollTime = 0;
            this.speed = speed;
        }

        public void Stop()
        {
            this.dragWatch.Reset();
        }

        public void ScrollOnMouseDrag(System.Windows.Input.MouseEventArgs e)
        {
            if (!IsRunning)
            {
                return;
            }

            System.Windows.FrameworkElement target = this.scroller.Content as System.Windows.FrameworkElement;
            if (target == null)
            {
                return;
            }

            // The point is in content coordinates, the same space as the scroll offsets it is
            // compared with.
            System.Windows.Point point = e.GetPosition(target);
            double maxScroll = MaxScroll;

            {
                double currentPosition = this.scroller.VerticalOffset;
                double visiblePosition = this.scroller.VerticalOffset + this.scroller.ActualHeight;
                double range = target.ActualHeight;

                // Example: offset 100 and viewport height 200 give visiblePosition 300. A pointer
                // at Y 290 is 10 from the edge, under a Tolerance of 20, so the offset moves to at
                // most 100 + 20 - 300 + 290 = 110, or less if maxScroll is smaller.
                if (visiblePosition < range && visiblePosition - point.Y < this.Tolerance)
                {
                    this.scroller.ScrollToVerticalOffset(
                        Math.Min(
                        this.scroller.VerticalOffset + maxScroll,
                        this.scroller.VerticalOffset + this.Tolerance - visiblePosition + point.Y));
                }
                else if (currentPosition > 0.0 && point.Y - currentPosition < this.Tolerance)
                {
                    this.scroller.ScrollToVerticalOffset(
                        Math.Max(
                        this.scroller.VerticalOffset - maxScroll,
                        point.Y - this.Tolerance));
                }
            }

            {
                // The horizontal axis works the same way and independently, so a pointer near a
                // corner scrolls both ways at once.
                double currentPosition = this.scroller.HorizontalOffset;
                double visiblePosition = this.scroller.HorizontalOffset + this.scroller.ActualWidth;
                double range = target.ActualWidth;

                if (visiblePosition < range && visiblePosition - point.X < this.Tolerance)
                {
                    this.scroller.ScrollToHorizontalOffset(
                        Math.Min(
                        this.scroller.HorizontalOffset + maxScroll,
                        this.scroller.HorizontalOffset + this.Tolerance - visiblePosition + point.X));
                }
                else if (currentPosition > 0.0 && point.X - currentPosition < this.Tolerance)
                {
                    this.scroller.ScrollToHorizontalOffset(
                        Math.Max(
                        this.scroller.HorizontalOffset - maxScroll,
                        point.X - this.Tolerance));
                }
            }
        }
    }
}
