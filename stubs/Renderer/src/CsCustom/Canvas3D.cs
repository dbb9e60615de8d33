// Stand-in for the renderer's managed 3D canvas (CsCustom.Canvas3D), the control in which the
// native renderer draws a desktop view's graphics. The renderer can't be had here: the canvas
// draws nothing.
using System;
using System.Windows;
using RallaVik;

namespace CsCustom
{
    /// <summary>
    /// The 3D canvas of a desktop view. It draws the renderer events that reach the desktop's
    /// event port for its target axis.
    /// </summary>
    public class Canvas3D : FrameworkElement, ICanvas3D, IDisposable
    {
        /// <param name="rendererEventClientPort">the desktop's port for the renderer's events</param>
        public Canvas3D(object rendererEventClientPort)
        {
            TargetAxis = "main";
        }

        /// <summary>
        /// The axis (the graphics' name on the server) the canvas shows.
        /// </summary>
        public string TargetAxis { get; set; }

        /// <summary>
        /// How long the last drawing of any canvas took, in milliseconds.
        /// </summary>
        public static long LastRenderTimeMs { get; }

        public void SetCanvasCursor(int cursor, bool temporary)
        {
        }

        /// <summary>
        /// The renderer that draws the canvases takes an event of the server's renderer (its
        /// type and data); the stand-in draws nothing from it.
        /// </summary>
        public static void HandleEvent(int eventType, byte[] data)
        {
        }

        /// <summary>
        /// Lets go of the canvas's graphics; the stand-in holds none.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
