using System;

namespace MineLia
{
    /// <summary>
    /// Receives what a renderer thread's loop caught, so the loop goes on.
    /// </summary>
    public interface IRendererExceptionHandler
    {
        void handleException(Exception e);
    }
}
