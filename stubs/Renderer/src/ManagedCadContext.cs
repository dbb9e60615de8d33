// Stand-in for the native CAD-hosted renderer context (see the class comment).
using System;

namespace cscadcontext3d
{
    /// <summary>
    /// Stand-in for the CAD-hosted renderer context (the native cscadcontext3d wrapper), which
    /// the CAD one-window library 008 creates for its canvas. The native renderer can't be had
    /// here: the context holds its tags and resolution until it is disposed, and draws nothing.
    /// </summary>
    public class ManagedCadContext : IDisposable
    {
        private string desktopTag;
        private string canvasTag;
        private int dpi;

        /// <summary>Initializes the native library once; true when it is ready.</summary>
        public static bool init()
        {
            return true;
        }

        /// <summary>Points the renderer's error log at the given target.</summary>
        public static unsafe void setErrorLogTarget(string target)
        {
            Module1.ErrorLog_setTarget(Module1.ErrorLog_getInstance(), target);
        }

        public ManagedCadContext(string desktopTag_, string canvasTag_, int dpi_)
        {
            desktopTag = desktopTag_;
            canvasTag = canvasTag_;
            dpi = dpi_;
        }

        public void Dispose()
        {
            desktopTag = null;
            canvasTag = null;
        }
    }
}
