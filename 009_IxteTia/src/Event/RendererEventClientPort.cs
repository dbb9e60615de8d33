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
