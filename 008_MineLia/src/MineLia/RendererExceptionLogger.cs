using System;
using Rennetor.Logging;

namespace MineLia
{
    /// <summary>
    /// Logs the message of what a renderer thread's loop caught.
    /// </summary>
    public class RendererExceptionLogger : IRendererExceptionHandler
    {
        public void handleException(Exception e)
        {
            Logger.Log(e.Message);
        }
    }
}
