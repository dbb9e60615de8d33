using System.Collections.Generic;
using System.Linq;
using MineLia;

namespace Rennetor.InventorOneWindowAddIn.Graphics
{
    /// <summary>
    /// The add-in's side of 008's CadServiceProvider: the desktop's graphics contexts in Inventor
    /// register here by canvas tag; a context message of the renderer goes to each of them, any
    /// other message waits until it is taken.
    /// </summary>
    internal class RendererMessageHandler : ILocalRendererMessageHandler
    {
        private readonly Dictionary<string, ICanvasContext3DListener> m_contexts = new Dictionary<string, ICanvasContext3DListener>();
        private readonly Queue<ILocalRendererMessage> m_messages = new Queue<ILocalRendererMessage>();

        /// <summary>
        /// Null when no message waits.
        /// </summary>
        public ILocalRendererMessage GetNextLocalRendererMessage()
        {
            lock (m_messages)
            {
                return m_messages.Count > 0 ? m_messages.Dequeue() : null;
            }
        }

        public void HandleLocalRendererMessage(ILocalRendererMessage message)
        {
            IContext3DMessage contextMessage = message as IContext3DMessage;
            if (contextMessage == null)
            {
                lock (m_messages)
                {
                    m_messages.Enqueue(message);
                }
                return;
            }
            List<ICanvasContext3DListener> contexts;
            lock (m_contexts)
            {
                contexts = m_contexts.Values.ToList();
            }
            foreach (ICanvasContext3DListener context in contexts)
            {
                context.HandleContext3DMessage(contextMessage);
            }
        }

        public void RegisterContext3D(string targetAxis, ICanvasContext3DListener context3dListener)
        {
            lock (m_contexts)
            {
                m_contexts[targetAxis] = context3dListener;
            }
        }

        public void DeregisterContext3D(string targetAxis)
        {
            lock (m_contexts)
            {
                m_contexts.Remove(targetAxis);
            }
        }
    }
}
