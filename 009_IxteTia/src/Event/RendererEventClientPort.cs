using System;
using System.Collections.Generic;

namespace IxteTia.Event
{
    /// <summary>
    /// The desktop's end of the renderer link. Events from the server's renderer go to every
    /// registered receiver (the canvases); messages from the client's renderer go to the server as
    /// RendererMessageCommands on the desktop's command manager. When the renderer reports its
    /// graphics connected or disconnected, the desktop's handlers for that run.
    /// </summary>
    public class RendererEventClientPort
    {
        /// <summary>
        /// The renderer's events that report its graphics connected (after the first step of the
        /// graphics' initialization) and disconnected (after the disconnect request).
        /// </summary>
        public const int GraphicsInitializedEvent = 1;
        public const int GraphicsDisconnectedEvent = 2;

        private readonly DesktopApplication desktopApp;
        private readonly List<Action<IRendererEvent>> receivers = new List<Action<IRendererEvent>>();

        public RendererEventClientPort(DesktopApplication desktopApp)
        {
            this.desktopApp = desktopApp;
        }

        public void AddReceiver(Action<IRendererEvent> receiver)
        {
            lock (receivers)
            {
                receivers.Add(receiver);
            }
        }

        public void RemoveReceiver(Action<IRendererEvent> receiver)
        {
            lock (receivers)
            {
                receivers.Remove(receiver);
            }
        }

        public void HandleEvent(IRendererEvent rendererEvent)
        {
            List<Action<IRendererEvent>> current;
            lock (receivers)
            {
                current = new List<Action<IRendererEvent>>(receivers);
            }
            foreach (Action<IRendererEvent> receiver in current)
            {
                receiver(rendererEvent);
            }
            if (rendererEvent.EventType == GraphicsInitializedEvent)
            {
                GraphicsInitialized();
            }
            else if (rendererEvent.EventType == GraphicsDisconnectedEvent)
            {
                GraphicsDisconnected();
            }
        }

        public void SendMessage(RendererMessage message)
        {
            desktopApp.CommandManager.Run(new IxteTia.Bridge.RendererMessageCommand(message));
        }

        public void GraphicsInitialized()
        {
            desktopApp.RaiseGraphicsInit();
        }

        public void GraphicsDisconnected()
        {
            desktopApp.RaiseGraphicsDisconnect();
        }
    }
}
