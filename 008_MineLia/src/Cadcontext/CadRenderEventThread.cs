using System;
using System.Collections.Concurrent;
using System.Threading;
using MineLia;
using Rennetor.Logging;


namespace Cadcontext
{
    /// <summary> 
    /// Thread handling the CAD renderer Events.
    /// This thread takes the queued CAD renderer events and 
    /// passes them to the render event handler.
    /// </summary>
    public class CadRenderEventThread : RendererThread
    {
        /// <summary>
        /// This is an unbounded queue: Add never blocks the producer, and Take blocks the loop
        /// until an event arrives.
        /// </summary>
        private BlockingCollection<mgdeventapi.MgdRendererEvent> Events = new BlockingCollection<mgdeventapi.MgdRendererEvent>();

        protected IRendererExceptionHandler exceptionHandler { get; set; }

        public delegate void CadRenderEventHandler(mgdeventapi.MgdRendererEvent rendererEvent);

        public CadRenderEventHandler RenderEventHandler { get; set; }

        /// <summary>
        /// Construct a CadRenderEventThread used to dispatch renderer events
        /// </summary>
        /// <param name="name">Thread name</param>
        public CadRenderEventThread(string name)
            : base(name)
        {
            exceptionHandler = new RendererExceptionLogger();
        }

        /// <summary>
        /// Add a new renderer event to this threads event queue
        /// </summary>
        /// <param name="RenderEvent">the Event that will be added to the queue</param>
        public void AddRenderEvent(mgdeventapi.MgdRendererEvent RenderEvent)
        {
            Events.Add(RenderEvent);
        }

        /// <summary>
        /// Stop sets the native interrupt flag before interrupting Take. The inner catch therefore
        /// sees the interruption, and the loop condition then ends the loop.
        /// </summary>
        protected override void Run()
        {
            try
            {
                while (!IsInterrupted())
                {
                    try
                    {
                        mgdeventapi.MgdRendererEvent newEvent = Events.Take();
                        // Null events are skipped. Events taken while no handler is set are
                        // dropped.
                        if (newEvent != null && RenderEventHandler != null)
                        {
                            RenderEventHandler(newEvent);
                        }
                    }
                    catch (Exception e)
                    {
                        exceptionHandler.handleException(e);
                    }
                }
            }
            catch (ThreadInterruptedException e)
            {
                Logger.Log(e.StackTrace);
            }
        }
    }
}
