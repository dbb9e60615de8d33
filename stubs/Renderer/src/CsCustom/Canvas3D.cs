// Stand-in for the renderer's managed 3D canvas (CsCustom.Canvas3D), the control in which the
// native renderer draws a desktop view's graphics. The renderer can't be had here: the canvas
// keeps what the desktop gives it and draws nothing.
using System.Windows;
using RallaVik;

namespace CsCustom
{
    /// <summary>
    /// The 3D canvas of a desktop view. It draws the renderer events that reach the desktop's
    /// event port for its target axis.
    /// </summary>
    public class Canvas3D : FrameworkElement, ICanvas3D
    {
        /// <param name="rendererEventClientPort">the desktop's port for the renderer's events</param>
        public Canvas3D(object rendererEventClientPort)
        {
            RendererEventClientPort = rendererEventClientPort;
            TargetAxis = "main";
        }

        public object RendererEventClientPort { get; private set; }

        /// <summary>
        /// The axis (the graphics' name on the server) the canvas shows.
        /// </summary>
        public string TargetAxis { get; set; }

        /// <summary>
        /// How long the last drawing of any canvas took, in milliseconds.
        /// </summary>
        public static long LastRenderTimeMs { get; set; }

        /// <summary>
        /// The cursor shown over the canvas, by the server's number.
        /// </summary>
        public int CanvasCursor { get; private set; }

        public void SetCanvasCursor(int cursor, bool temporary)
        {
            CanvasCursor = cursor;
        }
    }
}
